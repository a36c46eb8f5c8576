using UnityEngine;

namespace ZALNERIO
{
    public class IAPCtrl  {
        public static void BuyProduct(string productId,System.Action<bool> iapResult)
        {
        }
    }
}
