/*
 * Handles the free-coin popup's buttons by object name: closing it, opening the coin shop, or,
 * after a reachability check, starting a sponsored video or an offer wall. RewardForVungle credits
 * the video payout, shows a congratulations status dialog and posts the coin increment.
 */
using UnityEngine;
using System;

[Serializable]
public class FreeCoinEvents : MonoBehaviour {

	public FreeCoinEvents () {}
	
	void OnClick () {

		string name = transform.gameObject.name;
		switch(name)
		{
			case "close-btn":
				NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
				break;
	
			case "CoinShop":
				NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
				NotificationCenter.DefaultCenter().PostNotification (this, "UpdateLabels");
				GameStateController.isGameRunning = false;
				NotificationCenter.DefaultCenter().PostNotification (this, "ShowCoinShop");
				break;
			
			case "SponsoredVideo":
				// With no network, the popup is replaced by the internet error dialog instead of
				// trying the video.
				if (Application.internetReachability == NetworkReachability.NotReachable) 
				{
					NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
					NotificationCenter.DefaultCenter().PostNotification (this, "ShowInternetDialog");
				}
				else
				{
					bool noVideo = VungleComboUI.ShowVideoAdd();
					// A false result from the video call shows the no-video message instead.
					if(!noVideo)
					{
						NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
						NotificationCenter.DefaultCenter().PostNotification (this, "ShowContentsNotAvailable",StringConstants.NO_VIDEO);
					}
				}
			break;

			case "SponsoredApp":
				if (Application.internetReachability == NetworkReachability.NotReachable) 
				{
					NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
					NotificationCenter.DefaultCenter().PostNotification (this, "ShowInternetDialog");
				}
				else
				{
					GameObject tapjoygameObject = null;
					// The offer component is looked up by scene object name on each click, so that
					// object must be present in the scene.
					tapjoygameObject = GameObject.Find("TapjoyUnity");
					TapjoyPlugin.TapjoySample tapjoySample = null;
					tapjoySample = (TapjoyPlugin.TapjoySample)tapjoygameObject.GetComponent("TapjoySample");
					tapjoySample.ShowOfferWalls();
				}
			break; 
		}
	}
	
	public virtual void RewardForVungle () {
		// Resets the stored flag to 0 and saves it at once, before the reward is credited.
		PlayerPrefs.SetInt("vungle_end", 0);
		PlayerPrefs.Save();
		NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
		NotificationCenter.DefaultCenter().PostNotification (this, 
		                                                     "ShowStatusDialog", 
		                                                     	StringConstants.CONGRATULATIONS
		                                                     + GameStateController.GetGameStateController().GetVungleCoinPayout() 
		                                                     + StringConstants.SPONSORED_VIDEO
		                                                     + ";1"
		                                                     );
		NotificationCenter.DefaultCenter().PostNotification (this, "IncrementCoins", GameStateController.GetGameStateController().GetVungleCoinPayout());
		NotificationCenter.DefaultCenter().PostNotification (this, "FreeCoinsEvent", "Vungle+" + GameStateController.GetGameStateController().GetVungleCoinPayout());	
	}
}
