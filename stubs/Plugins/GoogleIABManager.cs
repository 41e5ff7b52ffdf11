// Stand-in for Prime31's GoogleIABManager: the object that receives the billing plugin's replies and
// raises them as events on the next frame. Only the refusal of a purchase is ever sent.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action<string, int> purchaseFailedEvent;

	static GoogleIABManager sInstance;
	Queue<KeyValuePair<string, int>> mReplies = new Queue<KeyValuePair<string, int>>();

	public static void Reply(string error, int response)
	{
		if (sInstance == null)
		{
			GameObject oGObj = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(oGObj);
			sInstance = oGObj.AddComponent<GoogleIABManager>();
		}
		sInstance.mReplies.Enqueue(new KeyValuePair<string, int>(error, response));
	}

	protected void Update()
	{
		while (mReplies.Count > 0)
		{
			KeyValuePair<string, int> oReply = mReplies.Dequeue();
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(oReply.Key, oReply.Value);
		}
	}
}
