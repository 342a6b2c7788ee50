/*
 * Shows a daily message popup and, when it is dismissed, opens a follow-up window. Start registers
 * for the DisplayDailyMessage and HideDailyMessage notifications. Display posts ClosePopups,
 * refetches the message from GameStateController, stops the game, flags a window as open and fills
 * the three labels. Hide posts ClosePopups, then picks a show notification from the message's
 * window id.
 */
using UnityEngine;

[System.Serializable]
public class DailyMessageScript : MonoBehaviour
{
		public GameObject dailyMessage;
		public UILabel titleLabel;
		public UILabel messageLabel;
		public UILabel buttonText;
		public DailyMessage dailyMessageObject;

		public virtual void Start ()
		{
				NotificationCenter.DefaultCenter ().AddObserver (this, "DisplayDailyMessage");
				NotificationCenter.DefaultCenter ().AddObserver (this, "HideDailyMessage");
				// Fetching the message here lets HideDailyMessage read a window id even before any
				// display has run.
				dailyMessageObject = GameStateController.GetGameStateController ().GetDailyMessage ();
		}

		public virtual void DisplayDailyMessage ()
		{
				NotificationCenter.DefaultCenter ().PostNotification (this, "ClosePopups");
				// Added above to avoid double popups
				dailyMessageObject = GameStateController.GetGameStateController ().GetDailyMessage ();
				dailyMessage.active = true;
				GameStateController.isGameRunning = false;
				HUDScript.isAnyWindowOpen = true;
				titleLabel.text = dailyMessageObject.GetTitle ();
				messageLabel.text = dailyMessageObject.GetMessage ();
				buttonText.text = dailyMessageObject.GetBtnText ();
				NotificationCenter.DefaultCenter ().PostNotification (this, "UpdateParticles");
		}

		public virtual void HideDailyMessage ()
		{
				NotificationCenter.DefaultCenter ().PostNotification (this, "ClosePopups");

				// An id that matches none of the five constants posts nothing after ClosePopups.
				int windowId = dailyMessageObject.GetWindowId ();
				if (windowId == Constants.WINDOW_PRIZE_CABINET) {
						NotificationCenter.DefaultCenter ().PostNotification (this, "ShowPrizeCabinet");
				} else if (windowId == Constants.WINDOW_MENU) {
						NotificationCenter.DefaultCenter ().PostNotification (this, "ShowMainMenu");
				} else if (windowId == Constants.WINDOW_COIN_SHOP) {
						NotificationCenter.DefaultCenter ().PostNotification (this, "ShowCoinShop");
				} else if (windowId == Constants.WINDOW_FREE_COINS) {
						NotificationCenter.DefaultCenter ().PostNotification (this, "ShowFreeCoin");
				} else if (windowId == Constants.WINDOW_SPECIAL_COIN) {
						// The special-coin case posts two notifications: the main menu first, then
						// info.
						NotificationCenter.DefaultCenter ().PostNotification (this, "ShowMainMenu");
						NotificationCenter.DefaultCenter ().PostNotification (this, "ShowInfo");
				}
		}

}
