/*
 * Drives the in-game HUD: it shows coin, XP, level and wall-coin counts, regenerates coins on a
 * countdown, and switches between the HUD and full-screen panels. Start registers the notification
 * handlers and reads the regen interval. UpdateConfigurations is the main refresh: it loads the
 * level's regen limit, the stats and the XP range, and pushes them into the labels and the XP bar.
 * Update calls CountDownTimer every frame. While coins are below regenLimit it ticks the static
 * timer about once a second, adds a coin when the timer runs out, and slides LeftPanel between two
 * heights. Each Show handler pauses the game, hides the HUD and activates at most one panel.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HUDScript : MonoBehaviour
{
	public UISprite wallDisabled;
	public UISprite wallEnabled;
	public GameObject wallTag;
	public UIImageButton WallBtn;
	public GameObject leaderBoardBtn;
	public GameState state;
	public UserStats stats;
	public GameStateController gameStateController;
	public MetaDataController metaDataController;
	/// <summary>
	/// Static, so it is shared across instances and also written by ClosePopup; the Show handlers
	/// set it whenever a window covers the HUD.
	/// </summary>
	[System.NonSerialized]
	public static bool isAnyWindowOpen;
	/// <summary>
	/// localXpCount and reqXp are XP counted from the start of the current level and drive the bar;
	/// reqXPCount is the level's total XP threshold shown in the label.
	/// </summary>
	public float localXpCount = 0;
	public float reqXp = 1;
	public float reqXPCount = 1;
	/// <summary>
	/// Coin count at or above which regeneration stops; loaded from the current level in
	/// UpdateConfigurations.
	/// </summary>
	public int regenLimit;
	/// <summary>
	/// canMoveUp and canMoveDown say which LeftPanel slide CountDownTimer may start next;
	/// isTweenComplete blocks a new slide until tweenComplete runs one second later.
	/// </summary>
	public bool canMoveUp = true;
	public bool canMoveDown = false;
	public bool isTweenComplete = true;
	/// <summary>
	/// Lets UpdateConfigurations set the LeftPanel anchor offset on its first call only.
	/// </summary>
	public bool isUIAnchorPresent = true;
	public UILabel coinBank; 
	public UIFilledSprite xpBar;
	public UILabel xp;
	public UILabel coinTimer;
	public UILabel wallcount;
	public UILabel level;
	public UILabel vungleCoinPayoutLabel;
	public GameObject LeftPanel;
	public GameObject HudPanel;
	/// <summary>
	/// Whole-second Time.time value after which the countdown next drops by one; countDownChange is
	/// the step in seconds.
	/// </summary>
	public int countDownNextChange;
	public int countDownChange = 1;
	/// <summary>
	/// Seconds left until the next free coin; static, so every instance shares it, and it is reset
	/// from the controller's online regen interval.
	/// </summary>
	[System.NonSerialized]
	public static int timer = 30;	
	public UIPanel HUD;
	public UIPanel PrizeCabinet;
	public UIPanel Menu;
	public UIPanel CoinShop;
	public UIPanel FreeCoins;
	public GameObject WallParticles;

	public virtual void Start ()
	{	
		//Local Event Notifications
		NotificationCenter.DefaultCenter().AddObserver(this,"UpdateConfigurations");
		NotificationCenter.DefaultCenter().AddObserver(this,"ShowPrizeCabinet");
		NotificationCenter.DefaultCenter().AddObserver (this, "updateWallCount");
		NotificationCenter.DefaultCenter().AddObserver(this,"ShowMainMenu");
		NotificationCenter.DefaultCenter().AddObserver(this,"ShowCoinShop");
		NotificationCenter.DefaultCenter().AddObserver(this,"ShowFreeCoin");
		NotificationCenter.DefaultCenter().AddObserver(this,"WallCoinIncreased");
		NotificationCenter.DefaultCenter().AddObserver(this,"ShowDailyChallenge");
		NotificationCenter.DefaultCenter().AddObserver(this,"ShowDailyChallengeReward");
		NotificationCenter.DefaultCenter ().AddObserver (this, "ActivateLeaderboard");

		// The returned timer controller is not stored.
		TimerController.GetTimerController ();	
		gameStateController = GameStateController.GetGameStateController ();
		timer = gameStateController.GetOnlineCoinRegenInterval ();
		metaDataController = MetaDataController.GetMetaDataController ();
		// The anchors are removed a second after start; after that, LeftPanel is moved by the
		// tweens in CountDownTimer.
		Invoke ("RemoveUIAnchor", 1f);
		// Truncation to int rounds the first tick time down, e.g. Time.time 0.4 gives 1, so the
		// first decrement comes once Time.time passes 1.
		countDownNextChange = (int)(Time.time + countDownChange);
	}

	public virtual void Update ()
	{
		// CountDownTimer reads stats, so while none is set it is fetched from the state controller
		// every frame until one is returned.
		if (stats == null)
			stats = GameStateController.GetGameStateController ().GetUserStats ();
		CountDownTimer ();
	}

	public virtual void updateCoinValue (int coin)
	{
		coinBank.text = string.Empty + coin;
	}
	
	public virtual void updateWallCount ()
	{
		// Zero or negative wall coins disable the wall button: the disabled sprite shows and the
		// collider is turned off, so taps no longer reach it.
		if (stats.GetWallCoinCount () <= 0) {
			wallDisabled.enabled = true;
			WallParticles.SetActive(false);
			wallEnabled.enabled = false;
			wallTag.SetActive (false);
			WallBtn.GetComponent<Collider>().enabled = false;
		} else {
			// With wall coins but the game paused, only the particles are hidden; the sprites, tag
			// and collider keep whatever state they had before.
			if(GameStateController.isGameRunning == false){WallParticles.SetActive(false);}else{
			WallParticles.SetActive(true);
			wallEnabled.enabled = true;
			wallDisabled.enabled = false;
			wallTag.SetActive (true);
			WallBtn.GetComponent<Collider>().enabled = true;}
		}
		// The count label is refreshed in every branch.
		wallcount.text = stats.GetWallCoinCount () + string.Empty;
	}
	
	public virtual void WallCoinIncreased ()
	{
		// Punches the wall tag's scale by 70 on x and y over five seconds; iTween returns it to
		// its original scale afterward.
		iTween.PunchScale (wallTag, iTween.Hash ("time", 5, "x", 70, "y", 70));
	}
	
	public virtual void updateXpValue (int xp)
	{
		// Shows total XP against the level's full threshold, not the per-level range the bar uses;
		// e.g. 150 XP with a threshold of 300 reads "150/300".
		this.xp.text = xp + "/" + reqXPCount;
	}
	
	/// <summary>
	/// Re-reads the controller and stats without touching any label; UpdateConfigurations is what
	/// refreshes the display.
	/// </summary>
	public virtual void UpdateHUDLocalReferences ()
	{
		gameStateController = GameStateController.GetGameStateController ();
		stats = gameStateController.GetUserStats ();
	}

	public virtual void CountDownTimer ()
	{
		// Regeneration runs only while coins are below regenLimit; at or above it the timer is
		// frozen and its label blanked.
		if (stats.GetCoins () < regenLimit) {
			// Ticks roughly once a second: the next tick time is Time.time plus one, truncated,
			// e.g. at 12.6 the next tick comes after 13.
			if (Time.time > countDownNextChange) {
				timer--;
				countDownNextChange = (int)(Time.time + countDownChange);	
			}
			
			// On expiry a coin is added (GenerateOnlineCoin still checks the controller's own
			// limit), listeners are told to play the sound and spin the counter, and the interval
			// restarts.
			if (timer <= 0) {
				GenerateOnlineCoin ();
				NotificationCenter.DefaultCenter ().PostNotification (this, "PlayTimerSound");
				NotificationCenter.DefaultCenter ().PostNotification (this, "SpinCoinCount");
				timer = gameStateController.GetOnlineCoinRegenInterval ();
			}
						
			coinTimer.text = string.Empty + timer;
			
			// Coins fell below the limit after the panel had moved up: slide LeftPanel down to y
			// -218, restart the countdown, and lock further slides for the one-second tween.
			if (canMoveDown && isTweenComplete) {
				isTweenComplete = false;
				canMoveUp = true;
				canMoveDown = false;
				iTween.MoveTo (LeftPanel, iTween.Hash ("y", -218, "time", 1, "islocal", true));
				timer = gameStateController.GetOnlineCoinRegenInterval ();
				Invoke ("tweenComplete", 1f);
			}	
		} else {
			// Coins reached the limit: slide LeftPanel up to y -165 and blank the timer; clearing
			// canMoveUp keeps this from repeating every frame.
			if (canMoveUp && isTweenComplete) {
				isTweenComplete = false;
				canMoveUp = false;
				canMoveDown = true;
				iTween.MoveTo (LeftPanel, iTween.Hash ("y", -165, "time", 1, "islocal", true));
				coinTimer.text = string.Empty;
				timer = gameStateController.GetOnlineCoinRegenInterval ();
				Invoke ("tweenComplete", 1f);
			}
		}
	}

	public virtual void tweenComplete ()
	{
		isTweenComplete = true;
	}
		
	public virtual void updateProgressBar ()
	{
		// Fraction of the current level's XP range filled, e.g. 50 of 200 gives 0.25.
		float progress = localXpCount / reqXp;
		xpBar.fillAmount = progress;
	}

	public virtual void IncrementHUDLocalXp (int val)
	{
		// Only the bar moves here; the XP label and the stored stats are left unchanged.
		localXpCount += val;
		updateProgressBar ();
	}

	public virtual void RemoveUIAnchor ()
	{
		// Each anchor is destroyed only if present, so a second call does nothing.
		if (LeftPanel.GetComponent("UIAnchor")) {
	  		Destroy((UIAnchor)LeftPanel.GetComponent("UIAnchor"));
		}

		if (HudPanel.GetComponent("UIAnchor")) {
	  		Destroy((UIAnchor)HudPanel.GetComponent("UIAnchor"));
		}
		
	}

	public virtual void UpdateConfigurations ()
	{
		if (Constants.DEBUG)
			Debug.Log ("Updating Configurations");	
		// Covers the notification arriving before Start has assigned the controller.
		if (gameStateController == null)
			gameStateController = GameStateController.GetGameStateController ();

		Level currentLevelData = gameStateController.GetCurrentLevelMetaData ();
		// regenLimit comes from the current level and is later copied into the controller, where
		// GenerateOnlineCoin reads it.
		regenLimit = currentLevelData.GetRegenLimit ();
		// Resetting the static timer here restarts the coin countdown whenever configurations
		// update.
		timer = gameStateController.GetOnlineCoinRegenInterval ();
		stats = gameStateController.GetUserStats ();
		level.text = "level : " + stats.GetLevel ();
		updateWallCount ();
		Vector2 pivotOffset = new Vector2 (0, 0);
	
		// Chooses which LeftPanel slide CountDownTimer may make next. On the first call only, it
		// sets the anchor's vertical offset: -0.24 when coins are already at the limit, -0.2989
		// when below it.
		if (stats.GetCoins () >= regenLimit) {
			canMoveDown = true;
			canMoveUp = false;
			if (isUIAnchorPresent) {
				isUIAnchorPresent = false;
				pivotOffset = new Vector2 (0, -0.24f);
				((UIAnchor)LeftPanel.GetComponent (typeof(UIAnchor))).relativeOffset = pivotOffset;
			}
		} else {
			canMoveUp = true;
			canMoveDown = false;
			if (isUIAnchorPresent) {
				isUIAnchorPresent = false;
				pivotOffset = new Vector2 (0, -0.2989f);
				((UIAnchor)LeftPanel.GetComponent (typeof(UIAnchor))).relativeOffset = pivotOffset;
			}
		}
		
		int currentLevel = stats.GetLevel ();
		int previousXp = 0;
		
		// Above level 1, XP is measured from the previous level's threshold. E.g. thresholds of
		// 100 for level 2 and 300 for level 3, with 150 XP, give reqXp 200 and localXpCount 50, a
		// quarter-full bar. At level 1 the range starts at zero.
		if (currentLevel > 1) {
			previousXp = (int)metaDataController.GetLevelMetaData (currentLevel - 1).GetRequiredXp ();
			reqXPCount = currentLevelData.GetRequiredXp ();
			reqXp = reqXPCount - previousXp;
			localXpCount = stats.GetXp () - previousXp;
		} else {
			reqXPCount = currentLevelData.GetRequiredXp ();
			reqXp = reqXPCount;
			localXpCount = stats.GetXp ();
		}

		// The labels and bar are refreshed only after the values above are set, since
		// updateProgressBar reads reqXp and localXpCount.
		updateCoinValue (stats.GetCoins ());
		updateXpValue (stats.GetXp ());
		updateProgressBar ();

		// Pushes the limit and shake points into the controller, then builds the video-reward
		// label from StringConstants around the controller's payout.
		gameStateController.SetCoinRegenLimit (regenLimit);
		gameStateController.UpdateShakePoints (stats.GetShakePoints ());
		vungleCoinPayoutLabel.text = StringConstants.WATCH_VUNGLE_VIDEO + gameStateController.GetVungleCoinPayout () + StringConstants.COINS;
	}

	public virtual void GenerateOnlineCoin ()
	{
		// Reads the limit from the controller, not from the field of the same name, so it relies
		// on UpdateConfigurations having called SetCoinRegenLimit; at or above it no coin is
		// added.
		int regenLimit = gameStateController.GetCoinRegenLimit();
		if (gameStateController.GetUserStats ().GetCoins () >= regenLimit)
			return;
		
		gameStateController.IncrementCoins (1);
	}

	public virtual void ShowPrizeCabinet ()
	{
		// The Show handlers share one pattern: flag a window open, pause the game, hide the HUD,
		// turn on at most one of the panels, then post notifications once the panel is active.
		isAnyWindowOpen = true;
		GameStateController.isGameRunning = false;
		HUD.gameObject.SetActive (false);

		Menu.gameObject.SetActive(false);
		PrizeCabinet.gameObject.SetActive (true);
		this.CoinShop.gameObject.SetActive(false);
		FreeCoins.gameObject.SetActive (false);


		NotificationCenter.DefaultCenter().PostNotification(this,"UpdateLabels");
		NotificationCenter.DefaultCenter().PostNotification(this,"UpdateParticles");
	}

	public virtual void ShowMainMenu ()
	{
		isAnyWindowOpen = true;
		GameStateController.isGameRunning = false;

		HUD.gameObject.SetActive (false);
		Menu.gameObject.SetActive (true);
		PrizeCabinet.gameObject.SetActive (false);
		this.CoinShop.gameObject.SetActive(false);
		FreeCoins.gameObject.SetActive (false);

		NotificationCenter.DefaultCenter().PostNotification(this,"UpdateParticles");
		NotificationCenter.DefaultCenter().PostNotification(this,"FacebookDefaults");

	}


	public virtual void ShowCoinShop ()
	{
		isAnyWindowOpen = true;
		GameStateController.isGameRunning = false;
		HUD.gameObject.SetActive (false);

		Menu.gameObject.SetActive(false);
		PrizeCabinet.gameObject.SetActive (false);
		this.CoinShop.gameObject.SetActive(true);
		FreeCoins.gameObject.SetActive (false);
		
		NotificationCenter.DefaultCenter().PostNotification(this,"UpdateParticles");
		NotificationCenter.DefaultCenter().PostNotification(this,"UpdateLabels");
		NotificationCenter.DefaultCenter().PostNotification(this,"ShowCoinTab");
	}




	public virtual void ShowFreeCoin ()
	{
		isAnyWindowOpen = true;
		GameStateController.isGameRunning = false;
		HUD.gameObject.SetActive (false);

		Menu.gameObject.SetActive(false);
		PrizeCabinet.gameObject.SetActive (false);
		this.CoinShop.gameObject.SetActive(false);
		FreeCoins.gameObject.SetActive (true);

	
		NotificationCenter.DefaultCenter().PostNotification(this,"UpdateParticles");
	}

	public virtual void ShowDailyChallenge ()
	{
		isAnyWindowOpen = true;
		GameStateController.isGameRunning = false;

		// Every panel is turned off here; the challenge window itself is shown, or refused,
		// through the notifications below.
		HUD.gameObject.SetActive (false);

		Menu.gameObject.SetActive(false);
		PrizeCabinet.gameObject.SetActive (false);
		this.CoinShop.gameObject.SetActive(false);
		FreeCoins.gameObject.SetActive (false);

	
		NotificationCenter.DefaultCenter().PostNotification(this,"UpdateParticles");

		DailyChallengeController controller = DailyChallengeController.GetDailyChallengeController();
		if (controller.IsChallengeAvailable())
		{
			Hashtable recordTable = controller.GetDailyChallenge().GetTaskRecord();
			// Ready only with exactly three task records and none of them null; e.g. three entries
			// with one null value is not ready.
			bool challengeReady = (recordTable.Count == 3)?true:false;
			
			foreach (DictionaryEntry record in recordTable)
			{
				if (record.Value == null)
				{
					challengeReady = false;
					break;
				}
			}
			
			// A claimed challenge takes precedence over readiness; the unavailable case and the
			// unready, unclaimed case both get the no-challenge message.
			if (controller.IsChallengeClaimed())
			{
				NotificationCenter.DefaultCenter().PostNotification(this,"ShowNoDailyChallenge", StringConstants.DAILY_CHALLENGE_CLAIMED);					
			}
			else if (challengeReady)
			{
				NotificationCenter.DefaultCenter().PostNotification(this,"ShowDailyChallengeWindow");
			}
			else
			{
				NotificationCenter.DefaultCenter().PostNotification(this,"ShowNoDailyChallenge", StringConstants.NO_DAILY_CHALLENGE);							
			}
		}
		else
		{
			NotificationCenter.DefaultCenter().PostNotification(this,"ShowNoDailyChallenge", StringConstants.NO_DAILY_CHALLENGE);		
		}
	}

	public virtual void ActivateLeaderboard ()
	{
		// Within this class the button is shown only here, at level 5 or above, and hidden only by
		// HideLeaderboard.
		int levelChecker = GameStateController.GetGameStateController ().GetUserStats ().GetLevel ();
		Debug.Log (" -------   Current level = " + levelChecker + " -------- ");
		if (levelChecker >= 5)
			leaderBoardBtn.SetActive (true);
	}

	public virtual void HideLeaderboard ()
	{
		leaderBoardBtn.SetActive (false);
	}

	public virtual void ShowDailyChallengeReward (Notification notification)
	{
		// ClosePopups is posted before the state below is set; ClosePopup's handler resumes the
		// game and shows the HUD, which the following lines switch off again.
		NotificationCenter.DefaultCenter().PostNotification(this,"ClosePopups");
		isAnyWindowOpen = true;
		GameStateController.isGameRunning = false;

		HUD.gameObject.SetActive (false);

		Menu.gameObject.SetActive(false);
		PrizeCabinet.gameObject.SetActive (false);
		this.CoinShop.gameObject.SetActive(false);
		FreeCoins.gameObject.SetActive (false);

		NotificationCenter.DefaultCenter().PostNotification(this,"UpdateParticles");
		// The incoming notification's data is passed on unchanged with ShowChallengeReward.
		NotificationCenter.DefaultCenter().PostNotification(this,"ShowChallengeReward",notification.data);
		
	}

}
