// Billing stand-in: BuyProduct is the entry of the billing plug-in, which is not in the project, so
// every purchase answers unpaid (false).
using UnityEngine;

namespace ZALNERIO
{
    public class IAPCtrl  {
        public static void BuyProduct(string productId,System.Action<bool> iapResult)
        {
            iapResult(false);
        }
    }
}
