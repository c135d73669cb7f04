// Stand-in for the Google Mobile Ads plugin's request and size types; the game calls no ad client.
namespace GoogleMobileAds.Api {
	public class AdSize {}
	public class AdRequest {}
}
