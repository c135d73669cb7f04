// Stand-in for the Google Mobile Ads plugin's request and size types; no job calls the ad clients.
namespace GoogleMobileAds.Api {
	public class AdSize {}
	public class AdRequest {}
}
