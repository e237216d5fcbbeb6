using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // A NativeExpressAd client defines an advertisement. It is responsible for loading the
    // advertisement and represent it to the user.
    internal interface INativeExpressAdClient
    {
        // Called when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when the user is about to return to the application after clicking on an ad.
        event EventHandler<EventArgs> OnAdOpening;

        // Called when the native ad is closed returning control to the app.
        event EventHandler<EventArgs> OnAdClosed;

        // Called when an ad click will launch a new application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a native express ad view.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Shows the ad.
        void ShowNativeExpressAdView();

        // Hides the ad from view.
        void HideNativeExpressAdView();

        // Destroys the ad.
        void DestroyNativeExpressAdView();
    }
}
