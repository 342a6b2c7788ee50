/*
 * Draws the shake charge as one of four filled sprites, swaps the button's sound clip by charge
 * band, and toggles three particle effects according to game state. ShakeMeter calls
 * UpdateShakeBar with each new charge. UpdateParticles also runs on its own notification.
 * userStats is fetched one second after Start and again on each particle update.
 */
using UnityEngine;

using UnityScript.Lang;
using System;
[Serializable]
public class ShakeUI : MonoBehaviour
{
	public UIButtonSound uiButtonSound;
	public AudioClip[] audioClips;
	public float shakePoints=0;
	public UIFilledSprite[] shakeSprite = new UIFilledSprite[4];
	private UserStats userStats;
	public GameObject shakeParticle;
	public GameObject WallParticles;
	public GameObject challengeParticle;
	private int setVisible;
	
	public virtual void Start(){
		NotificationCenter.DefaultCenter().AddObserver(this , "UpdateParticles");
		Invoke("UpdateReference", 1);
	}
	
	public virtual void UpdateShakeBar( float shakePoints )
	{
		float oldShakePoints= this.shakePoints;
		this.shakePoints = shakePoints;
		// The sound plays only when the charge crosses up to 0.35 from below, not on every update
		// above that level.
		if(PlayerPrefs.GetInt(Constants.SOUND, 1) == 1 && oldShakePoints < 0.35f && this.shakePoints >= 0.35f)
			this.GetComponent<AudioSource>().Play();
		
		// The bands are: below 0.35 gives sprite 0, exactly 0.35 gives sprite 1, up to 0.65 gives
		// sprite 2, and above that gives sprite 3. For example, 0.5 picks sprite 2.
		if(shakePoints < 0.35f)
			setVisible = 0;
		else if(shakePoints == 0.35f)
			setVisible = 1;
		else if(shakePoints <= 0.65f)
			setVisible = 2;
		else
			setVisible = 3;
		// Every sprite is sent back to depth -2 and only the chosen one is raised to 2, so the
		// array needs at least four entries.
		for (int i = 0;i < shakeSprite.Length; i++)
			shakeSprite[i].depth = -2;
		if(setVisible > 0 && GameStateController.isGameRunning)
			shakeParticle.active = true;	
		
		shakeSprite[setVisible].depth = 2;
		shakeSprite[setVisible].fillAmount =  shakePoints;
		UpdateParticles();
		UpdateSoundClips();
	}
	
	public virtual void UpdateSoundClips()
	{
		// A clip is set only from 0.35 upward, rising at 0.65 and again at 1. A lower charge
		// clears the clip.
		if(shakePoints >= 0.35f && shakePoints < 0.65f)
			uiButtonSound.audioClip = audioClips[0];
		else if(shakePoints >= 0.65f && shakePoints < 1f )
			uiButtonSound.audioClip = audioClips[1];
		else if(shakePoints >= 1f)
			uiButtonSound.audioClip = audioClips[2];
		else
			uiButtonSound.audioClip = null;
	}
	
	public virtual void UpdateParticles()
	{
		Debug.Log ("In Update Particles");
		userStats = GameStateController.GetGameStateController().GetUserStats();
		DailyChallengeController dcController = DailyChallengeController.GetDailyChallengeController();
		// Each effect also needs isGameRunning, so a call made while paused hides all three.
		if(shakePoints >= 0.35f && GameStateController.isGameRunning)
			shakeParticle.active = true;
		else
			shakeParticle.active = false;
		if(userStats.GetWallCoinCount() > 0 && GameStateController.isGameRunning)
			WallParticles.active = true;
		else
			WallParticles.active = false;
		if(dcController.IsChallengeAvailable() && dcController.GetDailyChallenge().IsChallengeCompleted() == 1 && GameStateController.isGameRunning)
			challengeParticle.active = true;
		else
			challengeParticle.active = false;
	}
	
	public virtual void UpdateReference()
	{
		userStats = GameStateController.GetGameStateController().GetUserStats();
	}
}
