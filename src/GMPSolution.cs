/*
 * Wraps a native Android class behind a lazily created singleton GameObject. Each Show or Get
 * request stores the caller's callback in a field, then calls the native method with this
 * GameObject's name so replies can be addressed to it. The public string-argument methods receive
 * those replies, log them, and forward them to the stored callback. Only one callback of each kind
 * is kept, so a new request replaces the earlier listener.
 */
using UnityEngine;



public class GMPSolution : MonoBehaviour {

	// Callback interfaces for objects that need to know about 
	// native plugin events
	public interface PrimaryBannerCallback {
		void onPrimaryBannerClosed();
		void onPrimaryBannerNoAd();
		void onPrimaryBannerNoMoreToday();
	}

	public interface PushCallback {
		void PushIdResult(string pushId);
	}
	public interface UserAgreeCallback {
		void Agree();
	}
	
	// Callback objects
	public PrimaryBannerCallback PrimaryBannerCB;
	public UserAgreeCallback UserAgreeCB;
	public PushCallback PushCB;

	public static bool DEBUG = true;
	static string VERSION = "1.0.0";

	/// <summary>
	/// Unity's overloaded null check also treats a destroyed component as null, so GetInstance
	/// builds a fresh GameObject if the old one was destroyed.
	/// </summary>
	static GMPSolution mInstance = null; 

	AndroidJavaClass AndroidInterfaceClz = null;
	
	/// <summary>
	/// AddComponent runs Awake at once, so the native class is bound and DelayedInit has been
	/// called before any caller can reach AndroidInterfaceClz.
	/// </summary>
	public static GMPSolution GetInstance() {
		if( mInstance == null ) {
			mInstance = new GameObject("GMPSolution").AddComponent<GMPSolution>();
		}
		return mInstance;
	}

	void Awake() {
		AndroidInterfaceClz = new AndroidJavaClass("com.GMP.solution.Unity3D");
		AndroidInterfaceClz.CallStatic("DelayedInit");

		Debug.Log("GMPSolution Version: " + VERSION + ", ClassName: " + name);
		Debug.Log("UnityAndroidBridge Awake!!!!!");
	}


	public static void ShowPrimaryBanner(PrimaryBannerCallback cb)  {
		// The callback must be stored before the native call, or a fast reply could reach a null
		// or stale listener.
		GMPSolution.GetInstance().PrimaryBannerCB = cb;
		GMPSolution.GetInstance().AndroidInterfaceClz.CallStatic("ShowPrimaryBanner",GMPSolution.GetInstance().name);
	}
	/// <summary>
	/// The string argument is only logged; if no callback is registered, the event is silently
	/// dropped.
	/// </summary>
	public void onPrimaryBannerClosed(string temp) {
		Debug.Log("onPrimaryBannerClosed : " + temp);
		if( PrimaryBannerCB != null )  {
			PrimaryBannerCB.onPrimaryBannerClosed();
		}
	}
	public void onPrimaryBannerNoAd(string temp) {
		Debug.Log("onPrimaryBannerNoAd : " + temp);
		if( PrimaryBannerCB != null )  {
			PrimaryBannerCB.onPrimaryBannerNoAd();
		}
	}
	public void onPrimaryBannerNoMoreToday(string temp) {
		Debug.Log("onPrimaryBannerNoMoreToday : " + temp);
		if( PrimaryBannerCB != null )  {
			PrimaryBannerCB.onPrimaryBannerNoMoreToday();
		}
	}


	public static void ShowUserAgree(UserAgreeCallback cb)  {
		GMPSolution.GetInstance().UserAgreeCB = cb;
		GMPSolution.GetInstance().AndroidInterfaceClz.CallStatic("ShowUserAgree",GMPSolution.GetInstance().name);

	}
	public void Agree(string temp) {
		Debug.Log("Agree : " + temp);
		if( UserAgreeCB != null )  {
			UserAgreeCB.Agree();
		}
	}
	public static void SendAnayticsCert() {
		GMPSolution.GetInstance().AndroidInterfaceClz.CallStatic("SendAnayticsCert");
	}
	//user visit game
	public static void SendAnayticsUV(string userId) {
		GMPSolution.GetInstance().AndroidInterfaceClz.CallStatic("SendAnayticsUV",userId);
	}

	public static void GetPushId(PushCallback cb)  {
		GMPSolution.GetInstance().PushCB = cb;
		GMPSolution.GetInstance().AndroidInterfaceClz.CallStatic("GetPushId",GMPSolution.GetInstance().name);
	}
	public void PushIdResult(string pushId) {
		Debug.Log("PushIdResult : " + pushId);
		if( PushCB != null )  {
			PushCB.PushIdResult(pushId);
		}
	}
	public static void RegistPushIdtoGMPServer() {
		GMPSolution.GetInstance().AndroidInterfaceClz.CallStatic("RegistPushIdtoGMPServer");
	}
	public static string GetGMPCode() {
		// Returns the native string synchronously, with no callback involved.
		return GMPSolution.GetInstance().AndroidInterfaceClz.CallStatic<string>("GetGMPCode");
	}
	public static string GetCountryCode() {
		return GMPSolution.GetInstance().AndroidInterfaceClz.CallStatic<string>("GetCountryCode");
	}

	public static void SendLocalNotification(int notiID, int time, string sMsg) {
		GMPSolution.GetInstance().AndroidInterfaceClz.CallStatic("SendLocalNotification",notiID,time,sMsg);
	}
	public static void ClearAllLocalNotification() {
		GMPSolution.GetInstance().AndroidInterfaceClz.CallStatic("ClearAllLocalNotification");
	}
}
