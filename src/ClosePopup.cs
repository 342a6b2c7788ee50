/*
 * Listens for ClosePopups and ShowDialog and switches panels to match. ClosePopups returns to
 * play: it resumes the game, clears the shared open-window flag, resets the side drawer through
 * DefaultHudPanel and hides every popup it holds. ShowDialog pauses the game, hides the HUD, menu,
 * prize cabinet and shop, and shows the dialog. It leaves the level-up, free-coin and daily panels
 * as they are.
 */
using UnityEngine;

[System.Serializable]
public class ClosePopup : MonoBehaviour
{
	public UIPanel HUD;
	public UIPanel PrizeCabinet;
	public UIPanel Menu;
	public UIPanel CoinShop;
	public UIPanel dialog;
	public UIPanel freeCoins;
	public UIPanel levelup;
	public GameObject dailyMessage;
	public UIPanel dailyChallenge;
	public UIPanel dailyChallengeReward;

	public virtual void Start ()
	{
		NotificationCenter.DefaultCenter ().AddObserver (this, "ClosePopups");
		NotificationCenter.DefaultCenter().AddObserver(this,"ShowDialog");
	}

	public virtual void ClosePopups ()
	{
		GameStateController.isGameRunning = true;
		HUDScript.isAnyWindowOpen = false;
	
		NotificationCenter.DefaultCenter().PostNotification(this,"UpdateParticles");
		NotificationCenter.DefaultCenter().PostNotification(this,"DefaultHudPanel");

		HUD.gameObject.SetActive(true);
		dialog.gameObject.SetActive(false);
		PrizeCabinet.gameObject.SetActive(false);
		Menu.gameObject.SetActive (false);
	
		levelup.gameObject.SetActive(false);
	
		this.CoinShop.gameObject.SetActive(false);
		freeCoins.gameObject.SetActive(false);
	
		// dailyMessage is a plain GameObject, so it is deactivated directly rather than through a
		// panel.
		dailyMessage.SetActive(false);
		dailyChallenge.gameObject.SetActive(false);
		dailyChallengeReward.gameObject.SetActive(false);
	}

	public virtual void ShowDialog ()
	{
		GameStateController.isGameRunning = false;
		HUDScript.isAnyWindowOpen = true;

		NotificationCenter.DefaultCenter().PostNotification(this,"UpdateParticles");

		HUD.gameObject.SetActive(false);
		dialog.gameObject.SetActive(true);
		PrizeCabinet.gameObject.SetActive(false);
		Menu.gameObject.SetActive (false);
		this.CoinShop.gameObject.SetActive(false);
	}
}
