/*
 * Plays short effect clips on this object's single AudioSource, each in answer to a notification
 * of the same name as its method. Each player does nothing when its clip is unassigned or the
 * SOUND preference holds a value other than 1.
 */
using UnityScript.Lang;

using System;
using UnityEngine;
using Boo.Lang.Runtime;
[Serializable]
public class SoundController : MonoBehaviour
{
	
	public AudioClip redeemSound;
	public AudioClip levelUpSound;
	public AudioClip timerSound;
	public AudioClip showerSound;
	public AudioClip giantSound;
	public AudioClip inAppSuccessSound;
	public AudioClip wallSound;

	public virtual void Start ()
	{
		// Each notification name is the same as the method below that handles it.
		NotificationCenter.DefaultCenter().AddObserver(this, "PlayRedeemSound");
		NotificationCenter.DefaultCenter().AddObserver(this, "PlayLevelUpSound");
		NotificationCenter.DefaultCenter().AddObserver(this, "PlayTimerSound");
		NotificationCenter.DefaultCenter().AddObserver(this, "PlayShowerSound");
		NotificationCenter.DefaultCenter().AddObserver(this, "PlayGiantSound");
		NotificationCenter.DefaultCenter().AddObserver(this, "PlayInAppSound");
		NotificationCenter.DefaultCenter().AddObserver(this, "PlayWallSound");
	}
	
	public virtual void PlayWallSound (){
		// Sound counts as on by default, since GetInt returns 1 when the SOUND key was never
		// stored.
		if(wallSound != null && PlayerPrefs.GetInt(Constants.SOUND , 1) == 1)
		{
			// Swapping the clip and calling Play restarts the shared source, so a new effect cuts
			// off any effect still sounding.
			GetComponent<AudioSource>().clip = wallSound;
			GetComponent<AudioSource>().Play();
		}
	}
	
	public virtual void PlayInAppSound (){
		if(inAppSuccessSound != null && PlayerPrefs.GetInt(Constants.SOUND , 1) == 1)
		{
			GetComponent<AudioSource>().clip = inAppSuccessSound;
			GetComponent<AudioSource>().Play();
		}
	}

	public virtual void PlayRedeemSound ()
	{
		if(redeemSound != null && PlayerPrefs.GetInt(Constants.SOUND , 1) == 1)
		{
			GetComponent<AudioSource>().clip = redeemSound;
			GetComponent<AudioSource>().Play();
		}
	}
	
	public virtual void PlayLevelUpSound ()
	{
		if(levelUpSound != null && PlayerPrefs.GetInt(Constants.SOUND , 1) == 1)
		{
			GetComponent<AudioSource>().clip = levelUpSound;
			GetComponent<AudioSource>().Play();
		}
	}
	
	public virtual void PlayTimerSound ()
	{
		if(timerSound != null && PlayerPrefs.GetInt(Constants.SOUND , 1) == 1)
		{
			GetComponent<AudioSource>().clip = timerSound;
			GetComponent<AudioSource>().Play();
		}
	}
	
	public virtual void PlayShowerSound ()
	{
		if(showerSound != null && PlayerPrefs.GetInt(Constants.SOUND , 1) == 1)
		{
			GetComponent<AudioSource>().clip = showerSound;
			GetComponent<AudioSource>().Play();
		}
	}
	
	public virtual void PlayGiantSound ()
	{
		if(giantSound != null && PlayerPrefs.GetInt(Constants.SOUND , 1) == 1)
		{
			GetComponent<AudioSource>().clip = giantSound;
			GetComponent<AudioSource>().Play();
		}
	}
}
