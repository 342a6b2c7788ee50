/*
 * Posts ClosePopups when the clicked object is named "close-btn", otherwise
 * HideDailyChallengeWindow.
 */
using UnityEngine;


public class DailyChallengeEvents : MonoBehaviour {
	
	public void OnClick () {
		if(transform.gameObject.name == "close-btn")
			NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");	
		else
			NotificationCenter.DefaultCenter().PostNotification(this, "HideDailyChallengeWindow");
	}
}
