/*
 * Maps a click on NoBtn or YesBtn, by GameObject name, to the HideUpdatePopup or OpenItune
 * notification. Other names are ignored.
 */
using UnityEngine;
using System;
[Serializable]
public class UpdateEvents : MonoBehaviour{

	public virtual void OnClick(){
		string name = this.transform.gameObject.name;
		switch(name){
		case "NoBtn":
			NotificationCenter.DefaultCenter().PostNotification (this, "HideUpdatePopup");
			break;
		case "YesBtn" :
			NotificationCenter.DefaultCenter().PostNotification (this , "OpenItune");
			break;
		}
	}
	
}
