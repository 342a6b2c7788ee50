/*
 * Forwards game events to Amplitude analytics. Awake sets up the Amplitude instance and fixes
 * appType, which Start and most handlers attach to their events; Unity calls Awake before Start,
 * so the value is ready by then. Start logs the launch and subscribes this object to six
 * notification names, each matching a handler below that builds an attribute dictionary and logs
 * one event. DontDestroyOnLoad keeps the object, and so its subscriptions, across scene loads.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;


[Serializable]
public class ApsalarEvents : MonoBehaviour
{

	/// <summary>
	/// Fetched lazily on the first level-up and reused afterwards.
	/// </summary>
	private GameStateController gameStateController;
	public string appType = string.Empty;

	public virtual void Awake()
	{
		Debug.Log("  ---------------------------------------------------- Register event Awake -------- ");
		Amplitude amplitude = Amplitude.Instance;
		amplitude.logging = true;
		amplitude.init("YOUR_AMPLITUDE_API_KEY");
		DontDestroyOnLoad(this);
        if(isAmazonPlateform())
            appType = "amazon";
        else
            appType = "android";
	}

    /// <summary>
    /// True only when the configured Android package name equals the Amazon one; both come from
    /// Constants, so the answer stays fixed unless those statics are reassigned.
    /// </summary>
    public virtual bool isAmazonPlateform()
    {
        string plateform;
        plateform = Constants.ANDROID_PACKAGE_NAME;
        if (plateform == Constants.AMAZON_PACKAGE_NAME) 
        {
            return true;
        }
        return false;
    }

	public virtual void Start()
	{
		if (Constants.DEBUG)
		{
			Debug.Log("GAME START IN APSALAR EVENTS.");
		}
        Dictionary<string, object> attributes = new Dictionary<string, object>();
        attributes["Device Id"] = Utility.GetDeviceId();
        attributes["App Type"] = appType;
        Amplitude.Instance.logEvent("Game Launched", attributes);
		Debug.Log("  ---------------------------------------------------- Register event -------- ");
		NotificationCenter.DefaultCenter().AddObserver(this, "LevelUpEvent");
		NotificationCenter.DefaultCenter().AddObserver(this, "FreeCoinsEvent");
		NotificationCenter.DefaultCenter().AddObserver(this, "InAppEvent");
		NotificationCenter.DefaultCenter().AddObserver(this, "GamePlayEvent");
		NotificationCenter.DefaultCenter().AddObserver(this, "DailyChallengeCompleteEvent");
		NotificationCenter.DefaultCenter().AddObserver(this, "DailyChallengeClaimedEvent");
	}

	public virtual void LevelUpEvent()
	{
		if (gameStateController == null)
		{
			gameStateController = GameStateController.GetGameStateController();
		}
		int levelNo = gameStateController.GetCurrentLevelMetaData().GetLevelNo();
		if (Constants.DEBUG)
		{
			Debug.Log("Level Up IN APSALAR EVENTS.");
		}
		// Groups levels into ranges for the event name: width 5 up to level 50, 10 up to 100, and
		// 25 beyond.
		int rangeDivider = 1;
		if (levelNo <= 50)
		{
			rangeDivider = 5;
		}
		else if (levelNo <= 100)
		{
			rangeDivider = 10;
		}
		else
		{
			rangeDivider = 25;
		}
		int remainder = levelNo/rangeDivider;
		int modulo = levelNo%rangeDivider;
		// An exact multiple belongs to the range it closes, not the next one. For example, level
		// 40 gives 40/5 = 8 with remainder 0, so 7, and the range is 36-40. Level 37 gives 7, also
		// 36-40, and level 60 gives 51-60.
		if (modulo == 0)
		{
			remainder--;
		}
		int toLevel = remainder + 1;
		remainder = remainder*rangeDivider + 1;
		toLevel *= rangeDivider;
        Dictionary<string, object> attributes = new Dictionary<string, object>();
        attributes["Level Number"] = levelNo;
        attributes["App Type"] = appType;
        Amplitude.Instance.logEvent("Level Up " + remainder + "-" + toLevel, attributes);
	}

	public virtual void FreeCoinsEvent(Notification notification)
	{
		// Expects text with at least two parts separated by '+'; the first is logged as the source
		// and the second as the coin count, both as strings. Fewer than two parts makes data[1]
		// throw.
		String[] data = ((string) notification.data).Split(new[]{"+"[0]});
		if (Constants.DEBUG)
		{
			Debug.Log("Free Coins IN APSALAR EVENTS.");
		}
        Dictionary<string, object> attributes = new Dictionary<string, object>();
        attributes["Free Coin Event"] = data[0];
        attributes["No of Coins"] = data[1];
        attributes["App Type"] = appType;
        Amplitude.Instance.logEvent("Earn Free Coins", attributes);
	}

	public virtual void InAppEvent(Notification notification)
	{
		// A null payload becomes 0; text that is not a whole number throws a FormatException.
		int noOfCoins = Convert.ToInt32(notification.data);
		if (Constants.DEBUG)
		{
			Debug.Log("InApp IN APSALAR EVENTS.");
		}
        Dictionary<string, object> attributes = new Dictionary<string, object>();
        attributes["Number of Coins"] = noOfCoins;
        attributes["App Type"] = appType;
        Amplitude.Instance.logEvent("InApp Purcahsed", attributes);
	}

	public virtual void GamePlayEvent()
	{
		if (Constants.DEBUG)
		{
			Debug.Log("Game Played IN APSALAR EVENTS.");
		}
        Dictionary<string, object> attributes = new Dictionary<string, object>();
        // The key is 'Device ID' here and 'Device Id' in Start, so the two events carry the device
        // under different attribute names.
        attributes["Device ID"] = Utility.GetDeviceId();
        attributes["App Type"] = appType;
        Amplitude.Instance.logEvent("Game Played", attributes);
	}

	/// <summary>
	/// Unlike the other handlers, the two daily-challenge events carry no attributes, not even the
	/// app type.
	/// </summary>
	public virtual void DailyChallengeCompleteEvent()
	{
		Amplitude.Instance.logEvent("Daily Challenge Completed");
	}

	public virtual void DailyChallengeClaimedEvent()
	{
		Amplitude.Instance.logEvent("Daily Challenge Reward Claimed");
	}
}
