/*
 * Declares interstitial operations: create for an ad unit id, load a request, check loaded, show,
 * destroy.
 */
namespace GoogleMobileAds.Common {
    using GoogleMobileAds.Api;

    internal interface IGoogleMobileAdsInterstitialClient {
        void CreateInterstitialAd(string adUnitId);

        void LoadAd(AdRequest request);

        bool IsLoaded();

        void ShowInterstitial();

        void DestroyInterstitial();
    }
}
