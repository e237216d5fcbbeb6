using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Wraps one loaded custom native template ad. Assets are fetched by key, and
    /// GetAvailableAssetNames lists the optional keys.
    /// </summary>
    internal interface ICustomNativeTemplateClient
    {
        // Returns the ID of the custom native template.
        string GetTemplateId();

        // Returns the requested asset as a byte[] reference.
        byte[] GetImageByteArray(string key);

        // Returns the list of optional asset names available in this custom native template.
        List<string> GetAvailableAssetNames();

        // Returns the requested asset as a string.
        string GetText(string key);

        // Simulates a click on an asset of the CustomNativeTemplateAd.
        void PerformClick(string assetName);

        // Records an impression for a CustomNativeTemplateAd.
        void RecordImpression();
    }
}
