/*
 * Internal banner client contract. A view is created from an ad unit id, an AdSize and an
 * AdPosition, then an AdRequest is loaded into it, and it can be shown, hidden or destroyed.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	internal interface IGoogleMobileAdsBannerClient
	{
		void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

		void LoadAd(AdRequest request);

		void ShowBannerView();

		void HideBannerView();

		void DestroyBannerView();
	}
}
