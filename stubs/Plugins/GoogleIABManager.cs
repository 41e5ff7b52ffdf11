// Stand-in for Prime31's GoogleIABManager: the object that receives the billing plugin's replies and raises them as
// events on the next frame: a purchase made, or a purchase refused.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;

	static GoogleIABManager sInstance;
	Queue<Action> mReplies = new Queue<Action>();

	public static void Reply(string error, int response)
	{
		Enqueue(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); });
	}

	public static void Reply(GooglePurchase purchase)
	{
		Enqueue(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); });
	}

	static void Enqueue(Action reply)
	{
		if (sInstance == null)
		{
			GameObject oGObj = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(oGObj);
			sInstance = oGObj.AddComponent<GoogleIABManager>();
		}
		sInstance.mReplies.Enqueue(reply);
	}

	protected void Update()
	{
		while (mReplies.Count > 0)
			mReplies.Dequeue()();
	}
}
