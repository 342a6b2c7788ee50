/*
 * Drives the out-of-coins popup. ShowCoinPopup pauses play, hides the HUD and starts a
 * once-per-second UpdateTimer, which closes the popup through HideCoinPopup as soon as the player
 * has coins again and otherwise shows the HUD countdown.
 */
using System;
using UnityEngine;

[Serializable]
public class CoinBank : MonoBehaviour
{
	public UIPanel HUD ;
	public UIPanel CoinBankPopup;
	public GameObject bk;
	public UILabel timer;
	public AudioClip noCoinSound;

	// Use this for initialization
	void Start () {
		NotificationCenter.DefaultCenter().AddObserver (this, "ShowCoinPopup");
		NotificationCenter.DefaultCenter().AddObserver (this, "HideCoinPopup");
	}
	
	public virtual void ShowCoinPopup () {
		// Sound plays only when the stored setting is 1, and a missing key defaults to 1.
		if(PlayerPrefs.GetInt(Constants.SOUND, 1) == 1)
		{
			GetComponent<AudioSource>().clip = noCoinSound;
			GetComponent<AudioSource>().Play();
		}

		NotificationCenter.DefaultCenter().PostNotification (this, "ClosePopups");
		GameStateController.isGameRunning = false;
		HUDScript.isAnyWindowOpen = true;
		HUD.gameObject.SetActive(false);
		CoinBankPopup.gameObject.SetActive(true);
		iTween.ScaleTo(bk, iTween.Hash("time",1,"x",0.85f,"y",0.85f));
		InvokeRepeating("UpdateTimer",0.001f,1);
	}

	public virtual void HideCoinPopup()
	{
		CancelInvoke("UpdateTimer");
		// Shrinking the background to near zero lets the next ScaleTo grow it back into view from
		// almost nothing.
		bk.transform.localScale = new Vector3(0.0001f,0.0001f,0.0001f);
		GameStateController.isGameRunning = true;
		HUDScript.isAnyWindowOpen = false;
		HUD.gameObject.SetActive(true);
		CoinBankPopup.gameObject.SetActive(false);
	}

	public virtual void UpdateTimer ()
	{
		int coins = GameStateController.GetGameStateController().GetUserStats().GetCoins();
		if(coins > 0)
		{
			HideCoinPopup();
		}
		else
		{
			if(HUDScript.timer > 0)
			{
				// Single digits are padded, so 7 shows as 00:07 and 42 as 00:42; a timer of zero
				// or less leaves the label unchanged.
				if(HUDScript.timer > 9)
					timer.text = "00:" + HUDScript.timer;
				else
					timer.text = "00:0" + HUDScript.timer;
			}

		}
	}
}
