/*
 * Declares gender values and a top-or-bottom position for mobile ads.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    };

    public enum AdPosition
    {
        Top,
        Bottom
    };
}
