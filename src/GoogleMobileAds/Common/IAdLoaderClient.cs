using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface for AdLoader clients
    public interface IAdLoaderClient
    {
        // Raised when an ad failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        // Raised when an ad has been successfully loaded and the type is CustomTemplate.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        // Request an ad.
        void LoadAd(AdRequest request);
    }
}
