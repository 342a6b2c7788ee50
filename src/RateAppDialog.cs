/*
 * Shows and hides a rate-the-app modal in answer to notifications, pausing the game and hiding the
 * HUD while it is open. Yes opens a store link chosen by device and game type, stores
 * RATE_APP_DONE and unschedules the rate timer. No only closes the dialog.
 */
using UnityEngine;
using System;
using bb.api;
using bb.data;
using bb.impl;

[Serializable]
public class RateAppDialog : MonoBehaviour
{
	public UIPanel rateAppDialog;
	public UILabel message;
	public UIPanel Hud;
	
	public virtual void Start()
	{
		NotificationCenter.DefaultCenter ().AddObserver (this, "ShowRateAppDialog");
		NotificationCenter.DefaultCenter ().AddObserver (this, "RateAppDialogYes");
		NotificationCenter.DefaultCenter ().AddObserver (this, "RateAppDialogNo");
	}
	
	public virtual void ShowRateAppDialog()
	{
		// Other popups close and the pause flags are set before UpdateParticles is posted. That
		// way, particle code that reads isGameRunning sees the paused state.
		NotificationCenter.DefaultCenter ().PostNotification(this, "ClosePopups");
		GameStateController.isGameRunning = false;
		HUDScript.isAnyWindowOpen = true;
		NotificationCenter.DefaultCenter().PostNotification(this, "UpdateParticles");
		Hud.gameObject.SetActive(false);
		message.text = GameStateController.GetGameStateController().GetRateAppModal().GetRateAppMessage ();
		rateAppDialog.gameObject.SetActive(true);
	}
	
	public virtual void HideRateAppDialog()
	{
		// This guard keeps a second hide, or a hide before any show, from resuming the game or
		// re-showing the HUD.
		if(rateAppDialog.gameObject.activeSelf == true)
		{
			GameStateController.isGameRunning = true;
			HUDScript.isAnyWindowOpen = false;
			rateAppDialog.gameObject.SetActive(false);
			Hud.gameObject.SetActive(true);
			NotificationCenter.DefaultCenter().PostNotification(this, "UpdateParticles");
			NotificationCenter.DefaultCenter ().PostNotification (this, "ClosePopups");
		}
	}
	
	public virtual void RateAppDialogYes()
	{
		if( Utility.GetDeviceType() == Constants.IPHONE )
		{	
			// On iPhone and iPad a link opens only when the game type string matches. Otherwise no
			// URL opens, but the done flag below is still set.
			if("bakerydozer".Equals(Utility.GetGameType()))
				Application.OpenURL (GameStateController.GetGameStateController().GetRateAppModal().GetAppLink ());
		}
		else if( Utility.GetDeviceType() == Constants.IPAD )
		{
			if("bakerydozerhd".Equals(Utility.GetGameType()))
				Application.OpenURL (GameStateController.GetGameStateController().GetRateAppModal().GetAppLinkHD ());
		}
		else if( Utility.GetDeviceType() == Constants.ANDROID )
			Application.OpenURL (GameStateController.GetGameStateController().GetRateAppModal().GetAppLink ());
		PlayerPrefs.SetInt(Constants.RATE_APP_DONE, 1);
		GameStateController.GetGameStateController().UnScheduleRateAppTimer();
		HideRateAppDialog();
	}
	
	public virtual void RateAppDialogNo()
	{
		HideRateAppDialog();
	}
}
