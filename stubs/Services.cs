// Stand-ins for the third-party services the game calls: Amplitude (analytics), Amazon GameCircle
// (AGSClient, AGSLeaderboardsClient, AGSLeaderboard: leaderboards), Kiip (rewards), Prime31
// Chartboost and Vungle (ads), Tapjoy (offer wall), the Facebook plug-in and the store plug-in
// (StoreKitHandler: in-app billing). None of them can be reached here; each logs what it was asked.
using System;
using UnityEngine;

/// <summary>Analytics. Logs each call while logging is on.</summary>
public class Amplitude
{
	static Amplitude instance;
	public static Amplitude Instance { get { return instance ?? (instance = new Amplitude()); } }

	public bool logging;

	public void init(string apiKey) { Log("init"); }
	public void logEvent(string eventName) { Log("logEvent " + eventName); }

	public void logEvent(string eventName, System.Collections.Generic.Dictionary<string, object> properties)
	{
		var parts = new System.Collections.Generic.List<string>();
		foreach (var p in properties) parts.Add(p.Key + "=" + p.Value);
		Log("logEvent " + eventName + " {" + string.Join(", ", parts) + "}");
	}

	void Log(string what) { if (logging) Debug.Log("Amplitude: " + what); }
}

/// <summary>GameCircle's client. The service is never ready here, and its events never fire.</summary>
public static class AGSClient
{
	// Never fired, so handlers are not kept.
	public static event Action ServiceReadyEvent { add { } remove { } }
	public static event Action<string> ServiceNotReadyEvent { add { } remove { } }

	public static bool IsServiceReady() { return false; }

	public static void Init(bool isSandbox, bool waitForLocalAuthentication, bool waitForOptInSilentSignIn)
	{
		Debug.Log("AGSClient: Init(" + isSandbox + ", " + waitForLocalAuthentication + ", " + waitForOptInSilentSignIn + ")");
	}
}

/// <summary>GameCircle's leaderboards. Nothing is submitted and no event fires.</summary>
public static class AGSLeaderboardsClient
{
	// Never fired, so handlers are not kept.
	public static event Action<string> SubmitScoreSucceededEvent { add { } remove { } }
	public static event Action<string, string> SubmitScoreFailedEvent { add { } remove { } }

	public static void SubmitScore(string leaderboardId, long score, int context)
	{
		Debug.Log("AGSLeaderboardsClient: SubmitScore " + leaderboardId + " " + score);
	}

	public static void ShowLeaderboardsOverlay() { Debug.Log("AGSLeaderboardsClient: ShowLeaderboardsOverlay"); }
}

/// <summary>A GameCircle leaderboard; only named as a list's element type.</summary>
public class AGSLeaderboard { }

/// <summary>Rewards.</summary>
public static class Kiip
{
	public static void saveMoment(string momentId) { Debug.Log("Kiip: saveMoment " + momentId); }
}

namespace Prime31
{
	/// <summary>Ads. Nothing is shown.</summary>
	public static class Chartboost
	{
		public static void init(string appId, string appSignature, string option1, string option2, bool flag)
		{
			Debug.Log("Chartboost: init " + appId);
		}

		public static void cacheInterstitial(string location) { Debug.Log("Chartboost: cacheInterstitial " + location); }
		public static void cacheMoreApps(string location) { Debug.Log("Chartboost: cacheMoreApps " + location); }
		public static void showInterstitial(string location) { Debug.Log("Chartboost: showInterstitial " + location); }
	}
}

/// <summary>Video ads.</summary>
public static class VungleComboUI
{
	/// <summary>Returns false: there is no video here.</summary>
	public static bool ShowVideoAdd()
	{
		Debug.Log("Vungle: ShowVideoAdd (no video)");
		return false;
	}
}

namespace TapjoyPlugin
{
	/// <summary>The offer wall component, found on the scene's "TapjoyUnity" object.</summary>
	public class TapjoySample : MonoBehaviour
	{
		public void ShowOfferWalls() { Debug.Log("Tapjoy: ShowOfferWalls"); }
	}
}

/// <summary>Facebook wall posts. Nothing is posted.</summary>
public static class FacebookHandler
{
	public static string appStoreLink = string.Empty;

	public static void PostMessageWithExtras(string message, string link, string caption)
	{
		Debug.Log("Facebook: PostMessageWithExtras \"" + message + "\" " + link + " \"" + caption + "\"");
	}
}

/// <summary>
/// In-app billing. A purchase answers unpaid: it sends AndroidInAppFail to the object named
/// "Game State Controller", as the store plug-in calls back.
/// </summary>
public static class StoreKitHandler
{
	static string[] productIds;
	static bool approveNext;

	public static void SetInAppProductIds(string[] ids)
	{
		productIds = ids;
		Debug.Log("StoreKitHandler: SetInAppProductIds " + string.Join(",", ids));
	}

	/// <summary>True once the product ids are set.</summary>
	public static bool IsStoreReady() { return productIds != null; }

	public static bool CanMakePayment() { return true; }

	public static void PurchaseProduct(string productId)
	{
		bool paid = approveNext;
		approveNext = false;
		Debug.Log("StoreKitHandler: PurchaseProduct " + productId + (paid ? " (paid)" : " (not paid)"));
		GameObject controller = GameObject.Find("Game State Controller");
		if (controller == null) return;
		if (paid) controller.SendMessage("AndroidInAppCoinsReward", productId);
		else controller.SendMessage("AndroidInAppFail");
	}

	/// <summary>For tests only: the next PurchaseProduct succeeds and sends AndroidInAppCoinsReward(id).</summary>
	public static void ApproveNextPurchase() { approveNext = true; }
}
