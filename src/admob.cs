/*
 * Loads Google Mobile Ads interstitials and shows each loaded ad at most once, with random
 * throttling between shows. Awake publishes the persistent instance through current, and Start
 * requests the first ad. A successful ShowInterstitial call shows the ad, requests the next one,
 * and disables showing until a later random roll re-enables it.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class admob : MonoBehaviour
{

    public static admob current;

    InterstitialAd interstitial;
    bool shouldShow = true;
    /// <summary>
    /// Starts true so nothing is shown until RequestInterstitial clears it.
    /// </summary>
    bool isShowed = true;

    void Awake()
    {


        DontDestroyOnLoad(this);
        current = this;

    }
    void Start()
    {

        RequestInterstitial();

    }

    public void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);

        isShowed = false;
    }

    public void ShowInterstitial()
    {

        if (!isShowed)
        {
            if (interstitial.IsLoaded())
            {
                if (shouldShow)
                {
                    interstitial.Show();
                    isShowed = true;
                    RequestInterstitial();
                    shouldShow = false;
                }
            }
        }
        if (!shouldShow)
        {
            // The integer Random.Range excludes 9000, so 3001 of 9000 values pass. That gives
            // about a one-in-three chance on each call, including the call that just showed an ad.
            if (Random.Range(0, 9000) <= 3000) { shouldShow = true; }
        }
    }

    private void RequestBanner()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";
        BannerView bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

}
