/*
 * Quit-dialog button handler: a click or tap on "yesBtn" posts ExitGame, on "noBtn" posts
 * HideAlert, and any other name does nothing.
 */
using System;

using UnityEngine;

using UnityScript.Lang;
[System.Serializable]
public class QuitPopupEvents : MonoBehaviour{
	public virtual void OnClick (){
		OnTap();
	}
	public virtual void OnTap (){
		string name=gameObject.name;
		switch(name){
			case "yesBtn":
				NotificationCenter.DefaultCenter().PostNotification(this,"ExitGame");
				break;
			case "noBtn":
				NotificationCenter.DefaultCenter().PostNotification(this,"HideAlert");
				break;
		}
		
	}
}
