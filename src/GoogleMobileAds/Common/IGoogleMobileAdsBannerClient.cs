/*
 * Declares banner operations: create a view from an ad unit id, size and position, then load a
 * request, show, hide or destroy it.
 */
namespace GoogleMobileAds.Common {
    using GoogleMobileAds.Api;

    internal interface IGoogleMobileAdsBannerClient {
        void CreateBannerView(
            string adUnitId,
            AdSize adSize,
            AdPosition position);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
