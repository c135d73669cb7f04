using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform banner calls. The view is created first, then loaded and shown or hidden, and
    /// destroyed last.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        // Creates a Google mobile ads banner view.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);
        
        // Loads a Google mobile ad.
        void LoadAd(AdRequest request);
    
        // Show the ad on screen.
        void ShowBannerView();

        // Hide the ad on screen.
        void HideBannerView();
         
        // Destroys the banner view.
        void DestroyBannerView();
    }
}
