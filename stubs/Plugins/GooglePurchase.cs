// Stand-in for Prime31's GooglePurchase (Google Play in-app billing plugin): one completed purchase as the store
// reports it; the game passes its order id, purchase data and signature to its pay server.
public class GooglePurchase
{
	public string orderId;
	public string productId;
	public string developerPayload;
	public string originalJson;
	public string signature;
}
