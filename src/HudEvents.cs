/*
 * Handles taps and clicks on HUD buttons. The action is picked by the tapped GameObject's name and
 * mostly turned into notifications that HUDScript and HudPanel handle. Taps are ignored while the
 * game is paused, so these buttons do nothing until an open window closes. The two leaderboard
 * callbacks only log the outcome.
 */
using UnityEngine;

[System.Serializable]
public class HudEvents : MonoBehaviour
{
	public virtual void OnTap ()
	{
		if(GameStateController.isGameRunning == false){
			return;
		}

		// The switch key is the object's own name, so renaming a button in the scene drops its
		// action; names not listed, and Slots, do nothing.
		string name = gameObject.transform.gameObject.name;
		// Any visible tap area is destroyed before the button's action runs, whatever the button.
		if(GameStateController.isTapAreaVisible)NotificationCenter.DefaultCenter().PostNotification(this,"DestroyTapArea");
		switch (name) {
		case "FreeCoins":
			NotificationCenter.DefaultCenter().PostNotification (this, "HideArrows");
			NotificationCenter.DefaultCenter().PostNotification (this, "DefaultHudPanel");
			NotificationCenter.DefaultCenter().PostNotification (this, "ShowFreeCoin");
			break;
		
		case "Shake":
			NotificationCenter.DefaultCenter().PostNotification (this, "Shake");
			break;
		
		case "ActivateWallCoin":
			GameStateController.GetGameStateController ().ActivateWalls();
			break;
		
		case "Menu":
			NotificationCenter.DefaultCenter().PostNotification (this, "HideArrows");
			NotificationCenter.DefaultCenter().PostNotification (this, "DefaultHudPanel");
			NotificationCenter.DefaultCenter().PostNotification(this,"ShowMainMenu");	
			break;
				
		case "Slots":
			break;
		
		// The shop path clears the running flag itself before posting, and unlike FreeCoins and
		// Menu it does not reset the side drawer.
		case "CoinShop":
			NotificationCenter.DefaultCenter().PostNotification (this, "HideArrows");
			GameStateController.isGameRunning = false;
			NotificationCenter.DefaultCenter().PostNotification(this,"ShowCoinShop");
			break;
		
		case "Prizes":
			NotificationCenter.DefaultCenter().PostNotification (this, "HideArrows");
			NotificationCenter.DefaultCenter().PostNotification(this,"ShowPrizeCabinet");
			break;
		
		case "Expanded":
		case "Collapsed":
			NotificationCenter.DefaultCenter().PostNotification(this,"MoveHudPanel");
			break;
		
		case "DailyChallenge":
			NotificationCenter.DefaultCenter().PostNotification(this,"ShowDailyChallenge");
			break;

		case "Leaderboard" :
			Debug.Log ("Game Circle Loader....... ShowLeaderboardsOverlay");
			AGSLeaderboardsClient.ShowLeaderboardsOverlay();
			break;

		}
	}

	public virtual void RequestLeaderboardsFailedEvent (string error)
	{		
		Debug.Log ("Game Circle Loader----RequestLeaderboardsFailedEvent----" + error);
	}
	
	public virtual void RequestLeaderboardsSucceededEvent (System.Collections.Generic.List<AGSLeaderboard> list)
	{
		int leaderboardsListSize = list.Count;
		Debug.Log ("Game Circle Loader----RequestLeaderboardsSucceededEvent----" + " List Size: " + leaderboardsListSize);
	}
	public virtual void OnClick ()
	{
		OnTap ();
	}
}
