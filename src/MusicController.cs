/*
 * Plays a welcome clip and then background music on the single AudioSource fetched in Awake, in
 * answer to notifications. Background play repeats every 45 seconds and starts the clip only when
 * the source is idle. StopMusic halts the source and cancels that repeat.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

using UnityScript.Lang;
[Serializable]
public class MusicController : MonoBehaviour
{
	
	public AudioClip backgroundMusic;
	public AudioClip welcomeMusic;
	private AudioSource _audio;
	
	public virtual void Awake ()
	{
		_audio =GetComponent<AudioSource>();
	}

	public virtual void Start ()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "PlayBackgroundMusic");
		NotificationCenter.DefaultCenter().AddObserver(this, "PlayWelcomeMusic");
		NotificationCenter.DefaultCenter().AddObserver(this, "StopMusic");
	}
	
	
	public virtual void PlayBackgroundMusic ()
	{
		// Music and the welcome clip are gated by different preferences, MUSIC and SOUND. Both
		// count as on when the key was never set.
		if (this.backgroundMusic != null && PlayerPrefs.GetInt(Constants.MUSIC , 1) == 1)
		{
			InvokeRepeating("PlyaBGMusic" , 0 , 45);

		}
	}
	
	/// <summary>
	/// If the welcome clip is missing or sound is off, the waits are skipped and background music
	/// is requested at once.
	/// </summary>
	public virtual IEnumerator PlayWelcomeMusic()
	{
		if(this.welcomeMusic != null && PlayerPrefs.GetInt(Constants.SOUND , 1) == 1)
		{
			yield return new WaitForSeconds(0.2f);
			_audio.PlayOneShot(welcomeMusic);
			yield return new WaitForSeconds(2.5f);
		}
		PlayBackgroundMusic();
	}
	
	public virtual void StopMusic ()
	{
		_audio.Stop();
		// CancelInvoke by name clears every pending repeat of PlyaBGMusic, however many
		// PlayBackgroundMusic calls queued.
		CancelInvoke("PlyaBGMusic");
	}
	
	private void PlyaBGMusic(){
		// Only plyaing one AudioSource at a time.
		if(!_audio.isPlaying){
			_audio.clip = this.backgroundMusic;
			_audio.Play();
		}
	}
}
