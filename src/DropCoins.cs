/*
 * Turns taps on the table into coin drops, limited by a stock of drop charges that refills over
 * time and is shown as stars. Update refills charges, then on a tap raycasts, adjusts the hit
 * point and calls PlaceCoin. PlaceCoin spends one player coin on a pooled coin or a periodic
 * silver coin. A registered timer event calls SetAutoRotationOfCoinsInY to retune coin spin from
 * the basket and gutter counts.
 */
using UnityEngine;
using System;

[Serializable]
public class DropCoins : MonoBehaviour {
	public float coinDropXLimit = 2.8f;
	public float coinDropZLimit = -2.8f;
	public float coinDropYLimit = 5.0f;
	private GameObject coinObject;
	private GameObject tapGameObject;

	private GameStateController gameStateController;
	private SpecialCoinGenerationController specialCoinController;
    public float heightOffset = 1.3f;
	public int maxCoinDrop = 4;
	/// <summary>
	/// Drop charges available now, from 0 up to maxCoinDrop; it is also the number of lit stars, so
	/// it must not exceed starsArray.Length.
	/// </summary>
	public int coinsDropLimit = 4;
	public float coinsTopUpTime = 2.0f;
	private float coinsNextTopUpTime;
	/// <summary>
	/// Regular coins placed since the last silver coin, starting at 1.
	/// </summary>
	private int count=1;
	public UISprite[] starsArray = new UISprite[4];
	public float autoRotationY = 10;
	public float minAutoRotationY = 10;
	public float maxAutoRotationY = 40;

	// Use this for initialization
	public virtual void Start () {
		if(tapGameObject == null)
			tapGameObject = GameObject.Find("TapArea");
		gameStateController = GameStateController.GetGameStateController();
		TimerController timerController = TimerController.GetTimerController();
		timerController.RegisterEvent(new TimeEvent(this,
		                                            "SetAutoRotationOfCoinsInY",
		                                            true,
		                                            18
		                                            ));
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
		if(Time.time > coinsNextTopUpTime) {
			// After a drop the first refill waits 2 seconds, then refills come every 0.2 seconds
			// until the stock is full: an empty stock of 4 refills at 2.0, 2.2, 2.4 and 2.6
			// seconds.
			if(coinsDropLimit < maxCoinDrop) {
				coinsDropLimit ++;
				coinsTopUpTime = 0.2f;
			}
			heightOffset = 1.3f;
			coinsNextTopUpTime = Time.time + coinsTopUpTime;
		}
		// Stars are redrawn before the pause check, so they stay current while the game is paused.
		CoinUpdate();

		if(!GameStateController.isGameRunning || HUDScript.isAnyWindowOpen)
			return;
		
		if(Input.GetButtonDown ("Fire1")) {
			// Generate a new ray from the camera and send it forward from the mouse position
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// A place to store the results of the raycast
			RaycastHit hit;
			// See what we hit
			if (Physics.Raycast (ray.origin, ray.direction * 20, out hit)) {
				Vector3 point = hit.point;
				// Hits with z strictly between coinDropZLimit and three units past it are snapped
				// just behind the limit; with the defaults, a z of -1.5 becomes -2.805.
				if(!(point.z <= coinDropZLimit) && !(point.z >= coinDropZLimit+3)) {
					point.z = coinDropZLimit - 0.005f;
				}
				// Hits inside x of plus or minus 2 drop from higher up (2.8) than hits near the
				// sides (2.2).
				if(!(point.x <= -2) && !(point.x >= 2)) {
					heightOffset = 2.8f;
				} else {
					heightOffset = 2.2f;
				}

				// Only points behind the z limit, below the y limit and inside the x limits drop a
				// coin, so with the defaults taps at z of 0.2 or more do nothing.
				if(!(point.z >= coinDropZLimit) && !(point.y >= coinDropYLimit) && !(point.x <= -coinDropXLimit) && !(point.x >= coinDropXLimit)) {
                    point.y = point.y + heightOffset;
                    heightOffset += 0.15f;
				
					if(GameStateController.isTapAreaVisible)
						NotificationCenter.DefaultCenter().PostNotification (this, "DestroyTapArea");

					// When the reference is missing, this tap only fetches it and drops nothing.
					if(gameStateController == null)
					{
						gameStateController = GameStateController.GetGameStateController ();
					}
					else
					{
					int coins = gameStateController.GetCoins();
					
					// With coins left but no charges the tap is ignored; a drop restarts the
					// 2-second wait before refilling.
					if(coins > 0 &&  coinsDropLimit > 0) {
						PlaceCoin(point);
						coinsDropLimit--;
						coinsTopUpTime = 2.0f;
						coinsNextTopUpTime = Time.time + coinsTopUpTime;
					}
					else if(coins <=0) {
						NotificationCenter.DefaultCenter().PostNotification (this, "HideArrows");
						NotificationCenter.DefaultCenter().PostNotification (this, "ShowCoinPopup");
					}
					}
				}
			}
		}
	}

	public virtual void PlaceCoin (Vector3 point) {
		UserStats userStats = gameStateController.GetUserStats();
		int coeff = userStats.GetBasicToSilverRate();
		// A rate of -1 turns silver coins off. Otherwise, with a rate of 3 the first two drops are
		// regular and the third is silver, then the cycle restarts.
		if(coeff == -1)
		{
			coinObject = gameStateController.GetCoinFromPool(autoRotationY);
			coinObject.transform.position = point;
		}
		else
		{
			if(count == coeff) 
			{
				if(specialCoinController == null)
					specialCoinController = SpecialCoinGenerationController.GetSpecialCoinGenerationController();
				GameObject goldenObj = specialCoinController.GetSpecialCoinFromPool(Constants.SILVER_COIN);
				goldenObj.transform.position = point;
				goldenObj.transform.eulerAngles = new Vector3(270,0,0);
				count = 1;
			}	
			else 
			{
				coinObject = gameStateController.GetCoinFromPool(autoRotationY);
				coinObject.transform.position = point;
				count++;
			}
		}
		gameStateController.DecrementCoins(1);
	}

	//this shows star as remaining coins
	public virtual void CoinUpdate () {
		int i =0;
		for(; i<coinsDropLimit; i++) {
			starsArray[i].depth = 2;
		}
		
		for(i = coinsDropLimit; i<starsArray.Length; i++) {
			starsArray[i].depth = -2;
		}
	}

	public virtual void SetAutoRotationOfCoinsInY () {
		int currentlevel = gameStateController.GetUserStats().GetLevel();
		if(currentlevel <= 5)
		{
			if(Constants.DEBUG)
				Debug.Log ("Level is less than 5 no rotation applied.");
		}
		else
		{
			double proportionFactor = 1;
			float basketCoins = gameStateController.GetBasketCoins();
			float gutterCoins = gameStateController.GetLeftGutterCoins() + gameStateController.GetRightGutterCoins();
			// Float ratio of coins since the last run. With 6 basket and 3 gutter coins it is 2,
			// and a spin of 10 becomes 20. With basket coins only it divides by 2; with gutter
			// coins only it divides by 10, so 5 gutter coins give 0.5, and 10 becomes 5 before
			// clamping to 10.
			if(gutterCoins > 0 && basketCoins > 0)
			{
				proportionFactor = basketCoins/gutterCoins;
			}
			else if(basketCoins > 0)
			{
				proportionFactor = basketCoins/2;
			}
			else if(gutterCoins > 0)
			{
				proportionFactor = gutterCoins/10;
			}

			if(proportionFactor == 0)
				proportionFactor = 1;
			autoRotationY = (float)(autoRotationY * proportionFactor);
			if(autoRotationY < minAutoRotationY)
				autoRotationY = minAutoRotationY;
			if(autoRotationY > maxAutoRotationY)
				autoRotationY = maxAutoRotationY;

			// The counts are cleared so each run measures only the coins since the previous one.
			gameStateController.SetBasketCoins(0);
			gameStateController.SetLeftGutterCoins(0);
			gameStateController.SetRightGutterCoins(0);
		}
	}
}
