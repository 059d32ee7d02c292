/*
 * Ad placement values, with Top as zero and Bottom as one.
 */
namespace GoogleMobileAds.Api {
    public enum AdPosition {
        Top = 0,
        Bottom = 1
    }
}
