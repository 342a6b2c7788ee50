/*
 * Holds the shake charge and turns a device shake or a notification into a table and camera shake
 * plus forward and upward forces on tagged bodies. Increments raise the charge, cap it at 1, save
 * it through GameStateController and mirror it on ShakeUI. A normal shake needs at least 0.35 and
 * spends the whole charge. GiantShake applies a strength passed in the notification and leaves the
 * stored charge as it was.
 */
using UnityEngine;
using System;

using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class ShakeMeter : MonoBehaviour
{
	public GameObject cam;
	public GameObject shake;
	public ShakeUI shakeUI;
	public GameStateController gameStateController;
	
	public Vector3 tableShakeEffect= new Vector3(0.2f , 0.1f, 0);
	public int    coinForceY = 250;
	public int    coinForceZ = 400;
	
	public int    prizeForceY = 250;
	public int    prizeForceZ = 400;
	
	public GameObject shakeParticle;
	
	private GameObject[] coinObjects;
	private GameObject[] prizeObjects;
	
	private GameObject[] specialCoinObjects;
	
	public float shakeMultiplier;
	
	private float extraShakeFactor = 0.3f;

	public virtual void Start ()
	{
		coinObjects = GameObject.FindGameObjectsWithTag("Coins");
		
		NotificationCenter.DefaultCenter().AddObserver(this, "Shake");
		NotificationCenter.DefaultCenter().AddObserver(this, "GiantShake");
		NotificationCenter.DefaultCenter().AddObserver(this, "IncrementShakeMultiplier");
		
		gameStateController = GameStateController.GetGameStateController();
		
		shakeMultiplier = gameStateController.GetUserStats().GetShakePoints();
		shakeUI = (ShakeUI)shake.GetComponent("ShakeUI");
		shakeUI.UpdateShakeBar (shakeMultiplier);
	}
	
	public virtual void Update (){
        if(GameStateController.isGameRunning && !HUDScript.isAnyWindowOpen)
        {
            // A squared magnitude over 7 means acceleration above about 2.65 g. It is only checked
            // while the game runs and no window is open.
            if(Input.acceleration.sqrMagnitude > 7)
                Shake();
        }   
    }
	
	public virtual void Shake()
	{
		// A zero charge is reloaded from the saved shake points before the threshold checks.
		if(shakeMultiplier == 0)
			shakeMultiplier = gameStateController.GetUserStats().GetShakePoints();
		
		// Daily-challenge progress counts only a full charge of 1 or more, although the shake
		// itself fires from 0.35.
		if(DailyChallengeController.GetDailyChallengeController().IsChallengeAvailable() == true && shakeMultiplier >= 1)
			DailyChallengeController.GetDailyChallengeController().UpdateDailyChallengeStatus(Constants.TASK_TYPE_SHAKE_METER ,Constants.NO_ITEM_TYPE,1);
		if(shakeMultiplier >= 0.35f)
		{
			Handheld.Vibrate();
			ShakeTable();
			ShakeCamera();
			ShakeCoins();	
			ShakePrizes();
			ShakeSpecialCoin();
			shakeParticle.active = false;
			// The whole charge is spent: zero is saved and passed to ShakeUI, which drops the bar
			// to its lowest band.
			shakeMultiplier = 0;
			gameStateController.UpdateShakePoints( shakeMultiplier );
			shakeUI.UpdateShakeBar( shakeMultiplier );
		}
	}
	
	public virtual void GiantShake(Notification notification)
	{
		float shakeMultiplier_Old = shakeMultiplier;
		// The notification's strength stands in for the charge while the helpers run, and the old
		// charge is restored afterwards. notification.data must hold a boxed float or the cast
		// throws.
		shakeMultiplier=(float)notification.data;
		
		Handheld.Vibrate();
		ShakeTable();
		ShakeCamera();
		ShakeCoins();
		ShakePrizes();
		ShakeSpecialCoin();
		Handheld.Vibrate();
		shakeMultiplier = shakeMultiplier_Old;
	}
	
	private void ShakeCamera()
	{
		// Strength scales by charge plus 0.3, so a 0.35 charge gives 0.65 times the base: (0.2,
		// 0.1, 0) becomes (0.13, 0.065, 0).
		iTween.ShakePosition(cam , tableShakeEffect * (shakeMultiplier + extraShakeFactor), 0.5f);
	}
	
	private void ShakeTable()
	{
		iTween.ShakePosition(this.gameObject , tableShakeEffect * (shakeMultiplier + extraShakeFactor), 0.5f);
	}
	
	private void ShakeCoins()
	{
		// Tagged objects are searched again on every shake, so coins spawned since Start are
		// included. Each one must carry a Rigidbody.
		coinObjects = GameObject.FindGameObjectsWithTag("Coins");
		
		   foreach (GameObject go in coinObjects) 
		   {
		     go.GetComponent<Rigidbody>().AddForce( (new Vector3(0 , coinForceY , coinForceZ) ) * (shakeMultiplier + extraShakeFactor) );
		   }
	}
	
	private void ShakePrizes()
	{
		prizeObjects = GameObject.FindGameObjectsWithTag("Prizes");
		
		   foreach (GameObject go in prizeObjects) 
		   {
		     go.GetComponent<Rigidbody>().AddForce( new Vector3(0 , prizeForceY , prizeForceZ) * (shakeMultiplier + extraShakeFactor) );
		   }
	}
	private void ShakeSpecialCoin()
	{
		specialCoinObjects = GameObject.FindGameObjectsWithTag("SpecialCoins");

		foreach (GameObject go in specialCoinObjects) 
		{
			// Special coins reuse the prize force values.
			go.GetComponent<Rigidbody>().AddForce( new Vector3(0 , prizeForceY , prizeForceZ) * (shakeMultiplier + extraShakeFactor) );
		}
	}
	public virtual void IncrementShakeMultiplier(Notification notification)
	{
		// Each point adds one fiftieth of a full charge. For example, a value of 20 from 0.9 gives
		// 1.3, which is clamped to 1. Once the charge is 1 or more, further increments are ignored
		// and nothing is saved.
		int value = (int)notification.data;
		if(shakeMultiplier < 1)
		{
			shakeMultiplier += value/50f;
			if(shakeMultiplier > 1)
				shakeMultiplier = 1;
			
			gameStateController.UpdateShakePoints( shakeMultiplier );
			shakeUI.UpdateShakeBar( shakeMultiplier );
		}
		
	}
}
