/*
 * Routes clicks on the empty-bank popup's buttons, told apart by object name, to closing the
 * popup, opening the coin shop or opening the free-coin popup.
 */
using UnityEngine;
using System;

[Serializable]
public class EmptyBankEvent : MonoBehaviour {

	public EmptyBankEvent () {}
		
	void OnClick () {
		string name = transform.gameObject.name;
		switch(name)
		{
			case "close-btn":
				NotificationCenter.DefaultCenter().PostNotification (this, "HideCoinPopup");
				break;

			case "Buy":
				NotificationCenter.DefaultCenter().PostNotification (this, "UpdateLabels");
				NotificationCenter.DefaultCenter().PostNotification (this, "HideCoinPopup");
				// CoinBank.HideCoinPopup sets isGameRunning to true, so it is cleared again here
				// to keep play paused for the shop.
				GameStateController.isGameRunning = false;
				NotificationCenter.DefaultCenter().PostNotification (this, "ShowCoinShop");
				break;
			
			case "Free":
				NotificationCenter.DefaultCenter().PostNotification (this, "HideCoinPopup");
				NotificationCenter.DefaultCenter().PostNotification (this, "ShowFreeCoin");
			break;
		}
	}
}
