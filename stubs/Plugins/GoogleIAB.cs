// Stand-in for Prime31's GoogleIAB (Google Play in-app billing plugin): there is no store here, so every purchase
// is answered as refused, through GoogleIABManager.purchaseFailedEvent on a later frame as the plugin's native side
// would; nothing is ever reported bought unless a test puts a store of its own in Store.
using System;

public static class GoogleIAB
{
	// Google Play's response code for "billing unavailable".
	const int BILLING_UNAVAILABLE = 3;

	/// <summary>The store that answers purchaseProduct(sku, developerPayload): its purchase, or null to refuse. Null here; only tests set it.</summary>
	public static Func<string, string, GooglePurchase> Store;

	public static void init(string publicKey)
	{
	}

	public static void queryInventory(string[] skus)
	{
	}

	public static void purchaseProduct(string sku)
	{
		purchaseProduct(sku, "");
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		GooglePurchase oPurchase = Store != null ? Store(sku, developerPayload) : null;
		if(oPurchase != null)
			GoogleIABManager.Reply(oPurchase);
		else
			GoogleIABManager.Reply("Unable to buy item " + sku + ": billing unavailable", BILLING_UNAVAILABLE);
	}

	// Nothing was ever bought, so there is nothing to consume.
	public static void consumeProduct(string sku)
	{
	}

	public static void consumeProducts(string[] skus)
	{
	}
}
