// Stand-in for the Google Mobile Ads SDK types that src/GoogleMobileAds/Common names in its
// interfaces. Nothing calls their members, so they are empty.
namespace GoogleMobileAds.Api {
	public class AdSize {
	}

	public class AdRequest {
	}
}
