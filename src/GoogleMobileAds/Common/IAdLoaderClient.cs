using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // An AdLoader.Builder can create an AdLoader for any configuration to load multiple ads from the
    // same ad unit ID.
    internal interface IAdLoaderClient
    {
        /// <summary>
        /// Raised when a LoadAd request fails.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Raised when a custom native template ad has loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads a native ad.
        void LoadAd(AdRequest request);
    }
}
