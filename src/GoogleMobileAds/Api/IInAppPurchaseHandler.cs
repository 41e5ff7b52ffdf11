/*
 * App-side purchase contract: exposes an Android public key, validates a SKU, and receives each
 * finished purchase result.
 */
namespace GoogleMobileAds.Api
{
	public interface IInAppPurchaseHandler
	{
		string AndroidPublicKey
		{
			get;
		}

		void OnInAppPurchaseFinished(IInAppPurchaseResult result);

		bool IsValidPurchase(string sku);
	}
}
