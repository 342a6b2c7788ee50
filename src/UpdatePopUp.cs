/*
 * Shows an update prompt whose target URL arrives as notification data. The optional form has Yes
 * and No side by side; the forced form has only a centred Yes. No hides the prompt, sets
 * Constants.LoadLevel and posts LoadGameScene. Yes clears LoadLevel, opens the stored URL and
 * quits.
 */
using UnityScript.Lang;

using System;
using UnityEngine;
using Boo.Lang.Runtime;
[Serializable]
public class UpdatePopUp : MonoBehaviour{

	public UIPanel popup;
 	public UIImageButton yesBtn;
	public UIImageButton noBtn;
	public string URL;
	
	public virtual void Start(){
		NotificationCenter.DefaultCenter().AddObserver (this , "ShowUpdatePopup");
		NotificationCenter.DefaultCenter().AddObserver (this , "ShowUpdatePopupForce");
		NotificationCenter.DefaultCenter().AddObserver (this , "HideUpdatePopup");
		NotificationCenter.DefaultCenter().AddObserver (this , "OpenItune");
	}
	
	public virtual void ShowUpdatePopup(Notification notification){
		// notification.data must be a string. It is stored so OpenItune can open it later.
		this.URL = (string)notification.data;
		popup.transform.gameObject.SetActive (true);
		yesBtn.transform.gameObject.SetActive (true);
		noBtn.transform.gameObject.SetActive (true);
		// The buttons go to x 120 and -120. The forced form moves Yes to x 0, so this puts it
		// back.
		yesBtn.transform.localPosition = new Vector3 ( 120 ,yesBtn.transform.localPosition.y ,yesBtn.transform.localPosition.z);
		noBtn.transform.localPosition = new Vector3 ( -120 ,noBtn.transform.localPosition.y ,noBtn.transform.localPosition.z);
	}
	
	public virtual void ShowUpdatePopupForce(Notification notification){
		this.URL =  (string)notification.data;
		popup.transform.gameObject.SetActive (true);
		yesBtn.transform.gameObject.SetActive (true);
		noBtn.transform.gameObject.SetActive (false);
		yesBtn.transform.localPosition = new Vector3 ( 0 ,yesBtn.transform.localPosition.y ,yesBtn.transform.localPosition.z);
	}
	
	public virtual void HideUpdatePopup(){
		Debug.Log ("Hide Popup");
		popup.transform.gameObject.SetActive (false);
		Constants.LoadLevel = true;
		NotificationCenter.DefaultCenter().PostNotification (this,  "LoadGameScene");
	}
	
	public virtual void OpenItune(){
		popup.transform.gameObject.SetActive (false);
		Constants.LoadLevel = false;
		Application.OpenURL (URL);
		// Quit follows OpenURL directly, so in the forced form the prompt offers no path back into
		// the game.
		Application.Quit();
	}
	
}
