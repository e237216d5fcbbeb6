using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // A banner client defines a banner ad. It is responsible for loading a banner.
    internal interface IBannerClient
    {
        // Called when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when a banner ad is clicked.
        event EventHandler<EventArgs> OnAdOpening;

        // Called when a banner ad is closed returning control to the app.
        event EventHandler<EventArgs> OnAdClosed;

        // Called when an ad click will launch a new application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a banner view.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Shows the banner view on the screen.
        void ShowBannerView();

        // Hides the banner view from the screen.
        void HideBannerView();

        // Destroys the banner view.
        void DestroyBannerView();
    }
}
