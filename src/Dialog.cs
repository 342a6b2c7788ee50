/*
 * Reconfigures one shared dialog panel from the notification handlers registered in Start. Each
 * Show method posts ClosePopups, pauses the game, hides the HUD, then sets the message, scale,
 * button and checkbox for its case. The static shareFb flag records whether the prize-redemption
 * dialog is up, so DialogEvent's OK handler knows to post PrizeRedeemPost. PrizeRedeemPost shares
 * the stored prize post only if the checkbox was ticked. PrizeRedeemCoinReward credits a pending
 * prize coin reward, which DialogEvent checks before posting.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Dialog : MonoBehaviour {
	public UIPanel dialog;
	public UILabel msg;
	public UIImageButton btn;
    public UIPanel HUD ;
    public UILabel btnText ;
    public UICheckbox checkBtn;
    public UISprite congratsLabel;
    /// <summary>
    /// Set true only by ShowPrizeRedemption and false by every other Show method; DialogEvent
    /// clears it when it acts on it.
    /// </summary>
    [NonSerialized] static public bool shareFb;


	
	// Use this for initialization
	void Start () {
        NotificationCenter.DefaultCenter().AddObserver (this, "ShowItuneDialog");
        NotificationCenter.DefaultCenter().AddObserver (this, "ShowProgressDialog");
        NotificationCenter.DefaultCenter().AddObserver (this, "ShowStatusDialog");
		NotificationCenter.DefaultCenter().AddObserver (this, "ShowPrizeRedemption");
		NotificationCenter.DefaultCenter().AddObserver (this, "RemoveParticle");
		NotificationCenter.DefaultCenter().AddObserver (this, "ShowContentsNotAvailable");
		NotificationCenter.DefaultCenter().AddObserver (this, "ShowInternetDialog");
		NotificationCenter.DefaultCenter().AddObserver (this, "ShowResume");
		NotificationCenter.DefaultCenter().AddObserver (this, "ShowWaiting");
		NotificationCenter.DefaultCenter().AddObserver (this, "PrizeRedeemPost");
		NotificationCenter.DefaultCenter().AddObserver (this, "PrizeRedeemCoinReward");
		NotificationCenter.DefaultCenter().AddObserver (this, "ShowNoDailyChallenge");
	}

    public virtual void ShowItuneDialog()
    {
        NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
        shareFb = false;
        GameStateController.isGameRunning = false;
        HUDScript.isAnyWindowOpen = true;
        HUD.gameObject.SetActive(false);
        congratsLabel.enabled = false;
        // The text is fixed from StringConstants, and the enabled OK button lets the player
        // dismiss the dialog.
        msg.text = StringConstants.ITUNE_WAITING;
        msg.transform.localScale = new Vector3(40,40,1);
        dialog.gameObject.SetActive (true);
        btn.enabled = true;
        btnText.text = "OK";
        checkBtn.gameObject.SetActive(false);
        btn.transform.localScale = new Vector3(1,1,1);

    }

    public virtual void ShowProgressDialog()
    {
        NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
        shareFb = false;
        GameStateController.isGameRunning = false;
        HUDScript.isAnyWindowOpen = true;
        HUD.gameObject.SetActive(false);
        congratsLabel.enabled = false;
        msg.text = StringConstants.PROCESSING_REQUEST;
        // Message scale is 48 only for this processing text; the other dialogs use 40.
        msg.transform.localScale = new Vector3(48,48,1);
        dialog.gameObject.SetActive (true);
        // The button is disabled here, so the player cannot dismiss this dialog with it.
        btn.enabled = false;
        checkBtn.gameObject.SetActive(false);
        btn.transform.localScale = new Vector3(1,1,1);
    }

    public virtual void ShowStatusDialog (Notification notification)
    {
        NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
        shareFb = false;
        GameStateController.isGameRunning = false;
        HUDScript.isAnyWindowOpen = true;
        HUD.gameObject.SetActive(false);
        msg.transform.localScale = new Vector3(40,40,1);
        // The data must be text containing at least one semicolon, split at each semicolon: the
        // first field is the message, and a second field of 1 shows the congratulations label, as
        // in the text ending in ;1 that FreeCoinEvents posts. A message holding its own semicolon
        // is cut at the first one.
        string[] inputString = ((string)notification.data).Split(";"[0]);

        if(inputString[1] == "1")
            congratsLabel.enabled = true;
        else
            congratsLabel.enabled = false;

        msg.text = inputString[0];
        dialog.gameObject.SetActive (true);
        btn.enabled = true;
        btnText.text = "OK";
        checkBtn.gameObject.SetActive(false);
        btn.transform.localScale = new Vector3(1,1,1);
    }
    
	public virtual void ShowInternetDialog( Notification notification) {
		NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
        shareFb = false;
		GameStateController.isGameRunning = false;
		HUDScript.isAnyWindowOpen = true;
        congratsLabel.enabled =false;
        HUD.gameObject.SetActive(false);
		msg.transform.localScale = new Vector3(40,40,1);
		msg.text = StringConstants.NETWORK_ERROR;
		dialog.gameObject.SetActive (true);
		btn.enabled = true;
		btnText.text = "OK";
		checkBtn.gameObject.SetActive(false);
		btn.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
	}

	public virtual void ShowPrizeRedemption (Notification notification)
	{
		NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
		// Marks this as the one dialog whose OK press leads DialogEvent to post PrizeRedeemPost.
		shareFb = true;
		
		GameStateController.isGameRunning = false;
		HUDScript.isAnyWindowOpen = true;
		HUD.gameObject.SetActive(false);
		
		string msgs = (string)notification.data;
		msg.text = msgs;
		msg.transform.localScale = new Vector3(40,40,1);
		
		dialog.gameObject.SetActive (true);
		btn.enabled = true;
		congratsLabel.enabled = true;
		btnText.text = "OK";
		// The share checkbox appears only in this dialog; PrizeRedeemPost reads its state after OK
		// is pressed.
		checkBtn.gameObject.SetActive(true);
		btn.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
	}

	// Show popup dialog when free contents are not available
	public virtual void ShowContentsNotAvailable (Notification notification)
	{
		// Shows text supplied by the caller, such as StringConstants.NO_VIDEO posted by
		// FreeCoinEvents when no video can be shown.
		NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
        shareFb = false;
        GameStateController.isGameRunning = false;
		HUDScript.isAnyWindowOpen = true;
        HUD.gameObject.SetActive(false);
		msg.transform.localScale = new Vector3(40,40,1);
		string msgs = (string)notification.data;
		msg.text = msgs;
		dialog.gameObject.SetActive (true);
		btn.enabled = true;
		btnText.text = "OK";
		congratsLabel.enabled =false;
		checkBtn.gameObject.SetActive(false);
		btn.transform.localScale = new Vector3(1,1,1);
	}
	
	public virtual void ShowResume(Notification notification) {
		NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
        shareFb = false;
        GameStateController.isGameRunning = false;
		HUDScript.isAnyWindowOpen = true;
        HUD.gameObject.SetActive(false);
		msg.transform.localScale = new Vector3(40,40,1);
		dialog.gameObject.SetActive (true);
		btn.enabled = true;
		congratsLabel.enabled =false;
		// The notification data must be a string and becomes the message; the button is relabelled
		// Resume and its collider re-enabled.
		string msgs = (string)notification.data;
		msg.text = msgs;
		btnText.text = "Resume";
		btn.GetComponent<Collider>().enabled = true;
		checkBtn.gameObject.SetActive(false);
		btn.transform.localScale = new Vector3(1,1,1);
	}
	
	public virtual void ShowWaiting(Notification notification) {
		NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
		shareFb = false;
		GameStateController.isGameRunning = false;
		// Unlike the other Show methods, this one leaves isAnyWindowOpen false, and the button is
		// disabled even though it is labelled Resume.
		HUDScript.isAnyWindowOpen = false;
        HUD.gameObject.SetActive(false);
		msg.transform.localScale = new Vector3(40,40,1);
		string msgs = (string)notification.data;
		msg.text = msgs;
		dialog.gameObject.SetActive (true);
		btn.enabled = false;
		congratsLabel.enabled =false;
		btnText.text = "Resume";
		btn.GetComponent<Collider>().enabled = true;
		checkBtn.gameObject.SetActive(false);
		btn.transform.localScale = new Vector3(1,1,1);
	}
	
	public virtual void ShowNoDailyChallenge (Notification notification) {
		// Same OK layout as ShowContentsNotAvailable, with the button collider also re-enabled.
		NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
		shareFb = false;
		GameStateController.isGameRunning = false;
		HUDScript.isAnyWindowOpen = true;
        HUD.gameObject.SetActive(false);
		msg.transform.localScale = new Vector3(40,40,1);
		string msgs = (string)notification.data;
		msg.text = msgs;
		dialog.gameObject.SetActive (true);
		btn.enabled = true;
		congratsLabel.enabled =false;
		btnText.text = "OK";
		btn.GetComponent<Collider>().enabled = true;
		checkBtn.gameObject.SetActive(false);
		btn.transform.localScale = new Vector3(1,1,1);
	}

	public virtual void PrizeRedeemPost ()
	{
		// Posts only when the box is ticked and a post is stored; clearing the stored post
		// afterwards means a later OK cannot share it again.
		if(checkBtn.isChecked)
		{
			FacebookWallPost wall = PrizeGenerationController.prizeRedeemFbPost;
			if(wall != null)
			{
				FacebookHandler.PostMessageWithExtras (wall.GetMsg(),wall.GetImgLink(),wall.GetCaption()); 
				PrizeGenerationController.prizeRedeemFbPost = null;
			}
		}
	}

	/// <summary>
	/// Posts the add animation with the reward amount, waits one second, then credits the same
	/// amount and sets the reward to -1, which DialogEvent's greater-than-zero check treats as
	/// nothing pending.
	/// </summary>
	public virtual IEnumerator PrizeRedeemCoinReward()
	{
		NotificationCenter.DefaultCenter().PostNotification (this, "PlayCoinAddAnimation", GameStateController.prizeRedeemCoinReward);
		yield return new WaitForSeconds(1.0f);
		NotificationCenter.DefaultCenter().PostNotification (this, "IncrementCoins", GameStateController.prizeRedeemCoinReward);
		GameStateController.prizeRedeemCoinReward = -1;
	}
}
