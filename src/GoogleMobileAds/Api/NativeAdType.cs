/*
 * Holds a single native ad type, CustomTemplate, at value 0.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    // NativeAdType: Enum representing all different types of native ads.
    public enum NativeAdType
    {
        CustomTemplate
    }
}
