/*
 * Turns a click into the matching rate-dialog notification, chosen by this GameObject's name. Any
 * name other than YesBtn or NoBtn does nothing.
 */
using UnityEngine;
using System;
[Serializable]
public class RateAppDialogClickEvents : MonoBehaviour
{
	public virtual void OnClick(){
		string name = this.gameObject.name;
		switch (name) {
		case "YesBtn":
			NotificationCenter.DefaultCenter ().PostNotification (this, "RateAppDialogYes");
			break;
		case "NoBtn":
			NotificationCenter.DefaultCenter ().PostNotification (this, "RateAppDialogNo");
			break;
		}
	}
}
