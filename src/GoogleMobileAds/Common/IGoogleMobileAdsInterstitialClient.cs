using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform interstitial calls. Create and load the ad, check IsLoaded before showing it, and
    /// destroy it when done.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        // Creates an interstitial ad view.
        void CreateInterstitialAd(string adUnitId);

        // Loads a Google mobile ad.
        void LoadAd(AdRequest request);
    
        // Returns true if the ad has loaded.
        bool IsLoaded();

        // Shows the interstitial ad.
        void ShowInterstitial();

        // Destroys the interstitial view.
        void DestroyInterstitial();
    }
}
