// Stand-in for the Audience Network SDK (AudienceNetwork): interstitial and rewarded video ads,
// answering through the callback delegates of src/AudienceNetwork/NativeBridge.cs. A load of a
// non-empty placement id succeeds on a later frame, an empty one fails with a message; a shown
// interstitial closes; a shown rewarded video completes and closes.
namespace AudienceNetwork
{
    public sealed class InterstitialAd
    {
        readonly string placementId;
        bool loaded;

        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;
        public FBInterstitialAdBridgeCallback InterstitialAdDidClose;

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void LoadAd()
        {
            SdkCallbacks.Load(placementId, () =>
            {
                loaded = true;
                InterstitialAdDidLoad?.Invoke();
            }, error => InterstitialAdDidFailWithError?.Invoke(error));
        }

        public bool Show()
        {
            if (!loaded) return false;
            loaded = false;
            SdkCallbacks.Later(() => InterstitialAdDidClose?.Invoke());
            return true;
        }
    }

    public sealed class RewardedVideoAd
    {
        readonly string placementId;
        bool loaded;

        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidLoad;
        public FBRewardedVideoAdBridgeErrorCallback RewardedVideoAdDidFailWithError;
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdComplete;
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClose;

        public RewardedVideoAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void LoadAd()
        {
            SdkCallbacks.Load(placementId, () =>
            {
                loaded = true;
                RewardedVideoAdDidLoad?.Invoke();
            }, error => RewardedVideoAdDidFailWithError?.Invoke(error));
        }

        public bool Show()
        {
            if (!loaded) return false;
            loaded = false;
            SdkCallbacks.Later(() =>
            {
                RewardedVideoAdComplete?.Invoke();
                RewardedVideoAdDidClose?.Invoke();
            });
            return true;
        }
    }
}
