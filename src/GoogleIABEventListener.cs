/*
 * Hands the billing plugin's purchase results to InApp: a purchase made goes on to the pay server with the store's
 * order id, purchase data and signature (InApp.BuyComplete); a refused or cancelled one ends the purchase and logs
 * in again (InApp.BuyCancel). It listens while its object is enabled in the scene.
 */
using UnityEngine;

public class GoogleIABEventListener : MonoBehaviour
{
	void OnEnable()
	{
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
	}

	void OnDisable()
	{
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
	}

	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		InApp.Instance.BuyComplete(purchase.orderId, purchase.originalJson, purchase.signature);
	}

	void purchaseFailedEvent(string error, int response)
	{
		Debug.Log("purchaseFailedEvent : " + error);
		InApp.Instance.BuyCancel();
	}
}
