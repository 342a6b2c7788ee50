/*
 * Handles the shared dialog's OK button. In order, it runs any pending quit, prize share, prize
 * coin reward and level-up notice that other code has flagged, with particle update and popup
 * closing before the level-up notice.
 */
using UnityEngine;
using System;

[Serializable]
public class DialogEvent : MonoBehaviour {

	public DialogEvent () {}

	void OnClick () {
		string name = transform.gameObject.name;
		if(name == "OkBtn") {
			if(JsonParser.haveCatchDone) {
				JsonParser.haveCatchDone = false;
				Application.Quit();
			}
			if(Dialog.shareFb) {
                Dialog.shareFb = false;
				NotificationCenter.DefaultCenter().PostNotification (this, "PrizeRedeemPost");
			}
			if(GameStateController.prizeRedeemCoinReward > 0)
				NotificationCenter.DefaultCenter().PostNotification (this, "PrizeRedeemCoinReward");
			NotificationCenter.DefaultCenter().PostNotification (this, "UpdateParticles");
			NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");

			// A non-empty stored string means a level-up notice is waiting; the string itself is
			// passed along as the notification data.
			string showLevelUp = PlayerPrefs.GetString(Constants.SHOW_LEVEL_UP, string.Empty);
			if(showLevelUp != string.Empty)
				NotificationCenter.DefaultCenter().PostNotification (this, "ShowLevelUp", showLevelUp);
		}
	}
}
