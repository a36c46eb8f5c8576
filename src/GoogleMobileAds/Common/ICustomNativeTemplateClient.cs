using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Interface for CustomNativeTemplateAd clients.
    public interface ICustomNativeTemplateClient
    {
        // Returns template for the CustomNativeTemplate.
        string GetTemplateId();
        // Returns byte data of image for the specified key.
        byte[] GetImageByteArray(string key);
        // Returns list of available asset names.
        List<String> GetAvailableAssetNames();
        // Returns text for the specified key.
        string GetText(string key);
        // Indicates that user has clicked the asset with key: assetName.
        void PerformClick(string assetName);
        // Records the impression.
        void RecordImpression();
    }
}
