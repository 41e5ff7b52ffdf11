/*
 * Static pass-through over the Prime31 GoogleIAB plugin for Google Play billing. Init must run
 * first so the plugin starts with the app's public key; after that, inventory queries, purchases
 * and consumes go straight to the plugin.
 */
using UnityEngine;

public class GoolgleIABManager
{
	public static void Init()
	{
		string base64EncodedPublicKey = string.Empty;
		
		base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		GoogleIAB.init(base64EncodedPublicKey);
	}
	
	public static void queryInventory(string[] skus)
	{
		GoogleIAB.queryInventory(skus);
	}
	
	public static void purchaseProduct(string Product)
	{
		GoogleIAB.purchaseProduct(Product);
	}
	
	public static void purchaseProduct(string Product, string developerPayload)
	{
		GoogleIAB.purchaseProduct(Product, developerPayload);
	}
	
	public static void consumeProduct(string Product)
	{
		GoogleIAB.consumeProduct(Product);
	}
	
	public static void consumeProducts(string[] skus)
	{
		Debug.Log( "consumeProducts :" + skus );
		GoogleIAB.consumeProducts(skus);
	}
}


/// <summary>
/// Holds a store product's price and currency code as strings.
/// </summary>
public class ResultIAB
{
	public string price;
	public string pricecurrencycode;

}
