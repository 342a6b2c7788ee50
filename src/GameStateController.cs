/*
 * Keeps the player's game state (coins, XP, level, prizes, wall and bucket power-ups) behind one
 * lazily created Unity component and reacts to notifications that change it.
 * GetGameStateController builds the singleton together with an empty GameState and the shared coin
 * pool. Start then registers the notification handlers and fills the level-up reward cycle. XP
 * gains run through UpdateLevelIfRequired, which picks a reward from that cycle, advances the
 * level and sets rewardIndex and shouldGenerateSpecialCoin for InstantiateSpecialCoin to read
 * later. Coin spawning reuses inactive coins held in coinsPool, and saved table items are rebuilt
 * from metadata by SpawnTableState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Unity component that owns the GameState and mirrors coin and XP changes to the HUD; most methods
/// dereference gameStateInstance without a null check, so they need the instance created by
/// GetGameStateController or one passed to SetGameState.
/// </summary>
[Serializable]
public class GameStateController : MonoBehaviour
{
	/// <summary>
	/// Read by ActivateBucket, which shows the bucket hint arrows only while this is true.
	/// </summary>
	[NonSerialized]
	public static bool isGameRunning;

	/// <summary>
	/// Set to true by IncrementCoins, DecrementCoins, IncrementXp, UpdateShakePoints and
	/// ActivateWalls(TableItem); nothing in this class sets it back to false.
	/// </summary>
	[NonSerialized]
	public static bool isGameStateChanged;

	[NonSerialized]
	public static bool newLevelUp = true;

	/// <summary>
	/// The singleton returned by GetGameStateController; several methods call through it rather
	/// than through this.
	/// </summary>
	[NonSerialized]
	public static GameStateController gameStateController;

	/// <summary>
	/// Holds the amount of a coin redemption reward; RewardAgainstRedemption stores it here and
	/// does not add the coins itself.
	/// </summary>
	[NonSerialized]
	public static int prizeRedeemCoinReward = -1;

	[NonSerialized]
	public static Array facebookPendingPost = new Array();

	[NonSerialized]
	public static bool isTapAreaVisible = true;

	private GameState gameStateInstance;

	private MetaDataController metaDataController;

	private TimerController timerController;

	private CoinGenerationController coinGenerationController;

	private SpecialCoinGenerationController specialCoinGenerationController;

	public GameObject coinPrefab;

	private GameObject parentCoinObject;

	/// <summary>
	/// Inactive coin objects keyed by their own Transform; shared by all instances and created in
	/// GetGameStateController, so AddCoinToPoolAndRelocate needs that call to have run first.
	/// </summary>
	[NonSerialized]
	public static Hashtable coinsPool;

	public GameObject basicCoinPrefab;

	public GameObject specialCoinPrefab;

	private GameObject prizePrefab;

	/// <summary>
	/// Cleared at the end of each level-up in UpdateLevelIfRequired.
	/// </summary>
	[NonSerialized]
	public static bool isLevelUp;

	[NonSerialized]
	public static int deltaServerTime;

	/// <summary>
	/// Ten reward keys indexed by level number modulo the length; index 0 holds "1", which stands
	/// for a plain level-up with no special coin.
	/// </summary>
	public Array levelUpRewardCycle = new Array();

	public int prizeOnTableCount;

	public Hashtable prizesOnTableHash;

	/// <summary>
	/// Default regeneration settings that the setters below can overwrite; CalculateNewLevel also
	/// overwrites coinRegenLimit with each generated level's limit.
	/// </summary>
	private int onlineCoinRegenInterval = 30;

	private int offlineCoinRegenInterval = 360;

	private int offlinePrizeRedeemMsgInterval = 3600;

	private int coinRegenLimit = 35;

	/// <summary>
	/// Index into levelUpRewardCycle chosen at the last level-up and read later by
	/// InstantiateSpecialCoin, so a level-up must happen before that call has anything to spawn.
	/// </summary>
	private int rewardIndex;

	/// <summary>
	/// Set by a level-up whose reward index is non-zero and cleared by InstantiateSpecialCoin, so
	/// each level-up spawns at most one special coin.
	/// </summary>
	[NonSerialized]
	public static bool shouldGenerateSpecialCoin;

	/// <summary>
	/// Cached basic coin metadata, fetched on the first GetCoinFromPool call and reused for every
	/// coin spawned afterwards.
	/// </summary>
	private TableItem tableItem;

	/// <summary>
	/// Running coin counts kept as floats and changed one at a time by the increment and decrement
	/// methods below.
	/// </summary>
	public float basketCoins;

	public float leftGutterCoins;

	public float rightGutterCoins;

	/// <summary>
	/// Found lazily through the camera tagged "MainCamera"; every HUD update below performs the
	/// same lookup when this is still null.
	/// </summary>
	private HUDScript hudScriptInstance;

	public bool isBucketCoinActive;

	public bool isWallCoinActive;

	/// <summary>
	/// Created on the first bucket activation; its duration comes from the TableItem passed that
	/// time and is not recomputed later.
	/// </summary>
	public TimeEvent bucketTimeEvent;

	/// <summary>
	/// Created on the first wall activation with the activation time plus the user's extra side
	/// wall time at that moment; later changes to that extra time do not reach the cached event.
	/// </summary>
	public TimeEvent wallTimeEvent;

	/// <summary>
	/// Wall objects looked up by name on the first wall animation and cached; all three are fetched
	/// together.
	/// </summary>
	private GameObject walls1;

	private GameObject walls2;

	private GameObject walls3;

	public int vungleCoinPayout;

	private DailyMessage dailyMessage;

	private int inAppSale;

	public int showDailyMessage;

	private RateApp rateApp;

	public TimeEvent rateAppTimeEvent;

	private CustomAdds customAdds;

	public virtual void SetInAppSale(int inAppSale)
	{
		this.inAppSale = inAppSale;
	}

	public virtual int GetInAppSale()
	{
		return inAppSale;
	}

	public virtual void SetOnlineCoinRegenInterval(int val)
	{
		this.onlineCoinRegenInterval = val;
	}

	public virtual void SetofflineCoinRegenInterval(int val)
	{
		this.offlineCoinRegenInterval = val;
	}

	public virtual void SetOfflinePrizeRedeemMsgInterval(int val)
	{
		this.offlinePrizeRedeemMsgInterval = val;
	}

	public virtual void SetCoinRegenLimit(int val)
	{
		this.coinRegenLimit = val;
	}

	public virtual int GetOnlineCoinRegenInterval()
	{
		return onlineCoinRegenInterval;
	}

	public virtual void SetShowDailyMessage(int val)
	{
		this.showDailyMessage = val;
	}

	public virtual int GetShowDailyMessage()
	{
		return this.showDailyMessage;
	}

	public virtual int GetOfflineCoinRegenInterval()
	{
		return offlineCoinRegenInterval;
	}

	public virtual int GetOfflinePrizeRedeemMsgInterval()
	{
		return offlinePrizeRedeemMsgInterval;
	}

	public virtual int GetCoinRegenLimit()
	{
		return coinRegenLimit;
	}

	public virtual void SetVungleCoinPayout(int coinPayout)
	{
		this.vungleCoinPayout = coinPayout;
	}

	public virtual int GetVungleCoinPayout()
	{
		return vungleCoinPayout;
	}

	public virtual void SetDailyMessage(DailyMessage dailyMessage)
	{
		this.dailyMessage = dailyMessage;
	}

	public virtual DailyMessage GetDailyMessage()
	{
		return dailyMessage;
	}

	public virtual void SetRateAppModal(RateApp rateApp)
	{
		this.rateApp = rateApp;
	}

	public virtual RateApp GetRateAppModal()
	{
		return rateApp;
	}
	
	public virtual void SetCustomAdds(CustomAdds customAdds)
	{
		this.customAdds = customAdds;
	}
	
	public virtual CustomAdds GetCustomAdds()
	{
		return customAdds;
	}

	/// <summary>
	/// Schedules the dialog only when the modal is enabled (value 1) and the user's level has
	/// reached its threshold, repeating every GetTimeInterval seconds after an initial wait of the
	/// same length. With an interval of 600 the dialog is requested at 600, 1200, 1800 and so on
	/// until UnScheduleRateAppTimer cancels it.
	/// </summary>
	public virtual void ScheduleRateAppTimer()
	{
		if (rateApp.GetEnabled() == 1 && gameStateInstance.GetUserStats().GetLevel() >= rateApp.GetRateAppLevel())
		{
			InvokeRepeating("ShowRateAppDialog", rateApp.GetTimeInterval(), rateApp.GetTimeInterval());
		}
	}

	public virtual void UnScheduleRateAppTimer()
	{
		CancelInvoke("ShowRateAppDialog");
	}

	/// <summary>
	/// Only posts a notification; showing the dialog is left to whichever observer handles
	/// "ShowRateAppDialog".
	/// </summary>
	public virtual void ShowRateAppDialog()
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "ShowRateAppDialog");
	}

	/// <summary>
	/// Lazily builds the singleton on a new GameObject and gives it a fresh GameState; coinsPool is
	/// created here only if it does not exist yet, so an existing pool survives.
	/// </summary>
	public static GameStateController GetGameStateController()
	{
		if (gameStateController == null)
		{
			if (Constants.DEBUG)
			{
				Debug.Log("Creating first instance of GameStateController");
			}
			GameObject gameObject = new GameObject("Game State Controller");
			gameStateController = (GameStateController)gameObject.AddComponent(typeof(GameStateController));
			gameStateController.gameStateInstance = new GameState();
			if (coinsPool == null)
			{
				coinsPool = new Hashtable();
			}
		}
		return gameStateController;
	}

	/// <summary>
	/// Unity calls Start after the component is added, so metaDataController and timerController
	/// stay null until then. Observers are registered by method name, and each notification reaches
	/// the matching method here.
	/// </summary>
	public virtual void Start()
	{
		// Posted before any observer is added, so this component cannot receive its own offline
		// coin request.
		NotificationCenter.DefaultCenter().PostNotification(this, "GenerateOfflineCoin");
		NotificationCenter.DefaultCenter().AddObserver(this, "IncrementCoins");
		NotificationCenter.DefaultCenter().AddObserver(this, "DecrementCoins");
		NotificationCenter.DefaultCenter().AddObserver(this, "IncrementXp");
		NotificationCenter.DefaultCenter().AddObserver(this, "UpdateLevelIfRequired");
		NotificationCenter.DefaultCenter().AddObserver(this, "InstantiateSpecialCoin");
		NotificationCenter.DefaultCenter().AddObserver(this, "RewardAgainstSpecialCoin");
		// Must run only once per instance; a second call would append ten more entries and change
		// the modulo in the level-up code.
		PopulateLevelUpRewardArray();
		metaDataController = MetaDataController.GetMetaDataController();
		timerController = TimerController.GetTimerController();
	}

	/// <summary>
	/// Order matters: the position of each key is the reward for levels with that remainder modulo
	/// 10, for example level 13 gets index 3, SHOWER_COIN.
	/// </summary>
	public virtual void PopulateLevelUpRewardArray()
	{
		levelUpRewardCycle.Push("1");
		levelUpRewardCycle.Push(Constants.RED_COIN);
		levelUpRewardCycle.Push(Constants.WALL_COIN);
		levelUpRewardCycle.Push(Constants.SHOWER_COIN);
		levelUpRewardCycle.Push(Constants.SILVER_COIN);
		levelUpRewardCycle.Push(Constants.LUCKY_COIN);
		levelUpRewardCycle.Push(Constants.WALL_COIN);
		levelUpRewardCycle.Push(Constants.SHOWER_COIN);
		levelUpRewardCycle.Push(Constants.RED_COIN);
		levelUpRewardCycle.Push(Constants.SILVER_COIN);
	}

	/// <summary>
	/// Notification entry point; data must be a boxed int or the cast throws.
	/// </summary>
	public virtual void IncrementCoins(Notification notification)
	{
		int noOfCoinsToIncrement = (int)notification.data;
		IncrementCoins(noOfCoinsToIncrement);
	}

	public virtual void DecrementCoins(Notification notification)
	{
		int noOfCoinsToDecrement = (int)notification.data;
		DecrementCoins(noOfCoinsToDecrement);
	}

	/// <summary>
	/// Zero and negative amounts are ignored, so this never lowers the balance.
	/// </summary>
	public virtual void IncrementCoins(int noOfCoinsToIncrement)
	{
		if (gameStateInstance != null && noOfCoinsToIncrement > 0)
		{
			int coins = gameStateInstance.GetUserStats().GetCoins() + noOfCoinsToIncrement;
			SetCoins(coins);
			isGameStateChanged = true;
		}
	}

	/// <summary>
	/// Rejects the whole deduction when it would leave a negative balance: with 10 coins,
	/// decrementing 15 gives -5 and leaves the coins at 10.
	/// </summary>
	public virtual void DecrementCoins(int noOfCoinsToDecrement)
	{
		if (gameStateInstance != null && noOfCoinsToDecrement > 0)
		{
			int coins = gameStateInstance.GetUserStats().GetCoins() - noOfCoinsToDecrement;
			if (coins >= 0)
			{
				SetCoins(coins);
				isGameStateChanged = true;
			}
		}
	}

	public virtual void IncrementXp(Notification notification)
	{
		int noOfXpToIncrement = (int)notification.data;
		IncrementXp(noOfXpToIncrement);
	}

	/// <summary>
	/// Updates the HUD's local XP first, then the stored XP, then checks for a level-up against the
	/// new total; amounts of zero or less do nothing.
	/// </summary>
	public virtual void IncrementXp(int noOfXpToIncrement)
	{
		if (gameStateInstance != null && noOfXpToIncrement > 0)
		{
			if (hudScriptInstance == null)
			{
				hudScriptInstance = (HUDScript)GameObject.FindGameObjectWithTag("MainCamera").GetComponent("HUDScript");
			}
			hudScriptInstance.IncrementHUDLocalXp(noOfXpToIncrement);
			int xp = gameStateInstance.GetUserStats().GetXp() + noOfXpToIncrement;
			SetXp(xp);
			UpdateLevelIfRequired();
			isGameStateChanged = true;
		}
	}

	/// <summary>
	/// Assigns to the singleton's instance rather than to this component, which is the same object
	/// whenever this is the singleton.
	/// </summary>
	public virtual void SetGameState(GameState data)
	{
		gameStateController.gameStateInstance = data;
	}

	public virtual int GetCoins()
	{
		return gameStateInstance.GetUserStats().GetCoins();
	}

	/// <summary>
	/// Writes the stored balance and then pushes the same value to the HUD; the flag
	/// isGameStateChanged is left to the callers.
	/// </summary>
	public virtual void SetCoins(int coins)
	{
		gameStateInstance.GetUserStats().SetCoins(coins);
		if (hudScriptInstance == null)
		{
			hudScriptInstance = (HUDScript)GameObject.FindGameObjectWithTag("MainCamera").GetComponent("HUDScript");
		}
		hudScriptInstance.updateCoinValue(coins);
	}

	public virtual int GetXp()
	{
		return gameStateInstance.GetUserStats().GetXp();
	}

	public virtual void SetXp(int xp)
	{
		gameStateInstance.GetUserStats().SetXp(xp);
		if (hudScriptInstance == null)
		{
			hudScriptInstance = (HUDScript)GameObject.FindGameObjectWithTag("MainCamera").GetComponent("HUDScript");
		}
		hudScriptInstance.updateXpValue(xp);
	}

	public virtual UserStats GetUserStats()
	{
		return gameStateInstance.GetUserStats();
	}

	public virtual Hashtable GetPrizes()
	{
		return gameStateInstance.GetPrizes();
	}

	public virtual Hashtable GetTableState()
	{
		return gameStateInstance.GetTableState();
	}

	public virtual void AddTableStateItem(TableStateItem tableStateItem)
	{
		gameStateInstance.AddTableStateItem(tableStateItem);
	}

	public virtual void RemoveTableStateItem(Transform tableStateItemTransformKey)
	{
		gameStateInstance.RemoveTableStateItem(tableStateItemTransformKey);
	}

	public virtual Level GetCurrentLevelMetaData()
	{
		return gameStateInstance.GetCurrentLevelMetaData();
	}

	public virtual void UpdateShakePoints(float data)
	{
		gameStateInstance.GetUserStats().SetShakePoints(data);
		isGameStateChanged = true;
	}

	/// <summary>
	/// Reloads the metadata for the level now held in UserStats and asks the HUD to refresh its
	/// configuration from it; it runs after every level change.
	/// </summary>
	public virtual void UpdateCurrentLevelMetaData()
	{
		Level levelMetaData = MetaDataController.GetMetaDataController().GetLevelMetaData(gameStateInstance.GetUserStats().GetLevel());
		gameStateInstance.SetCurrentLevelMetaData(levelMetaData);
		if (hudScriptInstance == null)
		{
			hudScriptInstance = (HUDScript)GameObject.FindGameObjectWithTag("MainCamera").GetComponent("HUDScript");
		}
		hudScriptInstance.UpdateConfigurations();
	}

	/// <summary>
	/// Triggers when stored XP reaches the current level's required XP, and at most one level-up is
	/// handled per call. Levels below 4 use the fixed reward cycle: rewardIndex is the level
	/// itself, so level 0 only advances, while levels 1 to 3 announce RED_COIN, WALL_COIN and
	/// SHOWER_COIN and arm a special coin. From level 4 the next level's metadata is generated by
	/// CalculateNewLevel. The current level metadata must be non-null.
	/// </summary>
	public virtual void UpdateLevelIfRequired()
	{
		int level = gameStateInstance.GetUserStats().GetLevel();
		int xp = gameStateInstance.GetUserStats().GetXp();
		Level currentLevelMetaData = gameStateInstance.GetCurrentLevelMetaData();
		if (xp >= currentLevelMetaData.GetRequiredXp())
		{
			// Fetched here because InstantiateSpecialCoin uses this field without looking it up.
			if (specialCoinGenerationController == null)
			{
				specialCoinGenerationController = SpecialCoinGenerationController.GetSpecialCoinGenerationController();
			}
			rewardIndex = level % levelUpRewardCycle.length;
			if (level >= 4)
			{
				CalculateNewLevel(currentLevelMetaData);
			}
			else
			{
				if (rewardIndex != 0)
				{
					shouldGenerateSpecialCoin = true;
					NotificationCenter.DefaultCenter().PostNotification(this, "ShowLevelUp", levelUpRewardCycle[rewardIndex]);
				}
				gameStateInstance.GetUserStats().SetLevel(level + 1);
			}
			NotificationCenter.DefaultCenter().PostNotification(this, "PlayLevelUpSound");
			NotificationCenter.DefaultCenter().PostNotification(this, "LevelUpEvent");
			// Runs after SetLevel so the loaded metadata matches the new level; for levels from 4
			// upward it finds the entry that CalculateNewLevel has just added.
			gameStateController.UpdateCurrentLevelMetaData();
			isLevelUp = false;
		}
	}

	/// <summary>
	/// Maps a reward key from the cycle to its announcement text; an unknown key returns an empty
	/// string.
	/// </summary>
	public virtual string LevelUpMessage(string key, int level)
	{
		string result = string.Empty;
		if (key == "1")
		{
			result = StringConstants.LEVEL_UP_MSG;
		}
		else if (key == Constants.WALL_COIN)
		{
			result = StringConstants.WALL_COIN_MSG;
		}
		else if (key == Constants.SHOWER_COIN)
		{
			result = StringConstants.COIN_SHOWER_MSG;
		}
		else if (key == Constants.RED_COIN)
		{
			result = StringConstants.GIANT_COIN_MSG;
		}
		else if (key == Constants.SILVER_COIN)
		{
			result = StringConstants.SILVER_COIN_MSG;
		}
		else if (key == Constants.LUCKY_COIN)
		{
			result = StringConstants.LUCKY_COIN_MSG;
		}
		return result;
	}

	/// <summary>
	/// Builds the metadata for the level after the given one. The reward index is the level number
	/// modulo 10, and index 0 posts the plain level-up and raises the regen limit by one. The XP
	/// step is round(75.024 × e^(0.0198 × (next level + 1))): from level 4 the next level is 5,
	/// e^(0.1188) ≈ 1.1261 and the step is 84, so the required XP grows by 84. A positive step
	/// makes the new requirement exceed the old one, so the break is taken after the first pass.
	/// </summary>
	public virtual void CalculateNewLevel(Level currentLevelMetaData)
	{
		Level level = null;
		while (true)
		{
			int levelNo = currentLevelMetaData.GetLevelNo();
			int regenLimit = currentLevelMetaData.GetRegenLimit();
			rewardIndex = levelNo % levelUpRewardCycle.length;
			if (rewardIndex != 0)
			{
				shouldGenerateSpecialCoin = true;
				NotificationCenter.DefaultCenter().PostNotification(this, "ShowLevelUp", levelUpRewardCycle[rewardIndex]);
			}
			else
			{
				NotificationCenter.DefaultCenter().PostNotification(this, "ShowLevelUp", levelUpRewardCycle[rewardIndex]);
				regenLimit++;
			}
			int nextLevelNo = levelNo + 1;
			int xpStep = (int)Mathf.Round(75.024f * Mathf.Exp(0.0198f * (nextLevelNo + 1)));
			int nextRequiredXp = (int)(currentLevelMetaData.GetRequiredXp() + xpStep);
			// The new level is created with an empty name, a fixed 4 in the fourth argument and
			// the possibly increased regen limit, and is registered with MetaDataController so
			// that UpdateCurrentLevelMetaData can find it.
			level = new Level(nextRequiredXp, nextLevelNo, string.Empty, 4, regenLimit);
			SetCoinRegenLimit(regenLimit);
			int requiredXp = (int)currentLevelMetaData.GetRequiredXp();
			currentLevelMetaData = level;
			metaDataController.AddNewLevel(level);
			if (requiredXp <= nextRequiredXp)
			{
				break;
			}
		}
		gameStateInstance.GetUserStats().SetLevel(level.GetLevelNo());
	}

	/// <summary>
	/// Consumes the flag armed by a level-up and spawns that reward above the table at (0, 6,
	/// -0.9); the flag is cleared first so a repeated call spawns nothing.
	/// </summary>
	public virtual void InstantiateSpecialCoin()
	{
		if (shouldGenerateSpecialCoin)
		{
			shouldGenerateSpecialCoin = false;
			specialCoinGenerationController.GenerateSpecialCoin((string)levelUpRewardCycle[rewardIndex], new Vector3(0f, 6f, -0.9f));
		}
	}

	/// <summary>
	/// Rebuilds every saved item in list order, passing its index along.
	/// </summary>
	public virtual void SpawnTableState(Array tableItemsList)
	{
		int length = tableItemsList.length;
		TableStateItem tableStateItem = null;
		for (int i = 0; i < length; i++)
		{
			tableStateItem = (TableStateItem)tableItemsList[i];
			GenerateTableState(tableStateItem, i);
		}
	}

	/// <summary>
	/// Replaces one saved placeholder with a live object. The metadata key is "itemType,subType",
	/// and the category selects the metadata source, prefab and tag. The basic coin prefab is
	/// loaded once and cached, while prize and special coin prefabs are reloaded on each call.
	/// Prizes also increase the on-table count and record their subtype in prizesOnTableHash.
	/// </summary>
	private void GenerateTableState(TableStateItem tableStateItem, int count)
	{
		GameObject parentCoin = GameObject.Find("ParentCoin");
		TableItem tableItem = null;
		SpecialCoinItem specialCoinItem = null;
		PrizeItem prizeItem = null;
		GameObject prefab = null;
		Texture texture = null;
		Vector3 scale = Vector3.zero;
		Transform transform = tableStateItem.GetTransform();
		Vector3 position = transform.position;
		Quaternion rotation = transform.rotation;
		int category = tableStateItem.GetCategory();
		string key = tableStateItem.GetItemType() + "," + tableStateItem.GetSubType();
		string itemTag = string.Empty;
		if (category == Constants.COIN_TYPE)
		{
			tableItem = MetaDataController.GetMetaDataController().GetTableItem(key);
			if (basicCoinPrefab == null)
			{
				basicCoinPrefab = (GameObject)Resources.Load(Constants.RESOURCE_PATH + tableItem.GetPrefabName());
			}
			prefab = basicCoinPrefab;
			itemTag = "Coins";
		}
		else if (category == Constants.PRIZE_TYPE)
		{
			prizeItem = MetaDataController.GetMetaDataController().GetPrizeItem(key);
			prizePrefab = (GameObject)Resources.Load(Constants.RESOURCE_PATH + prizeItem.GetPrefabPath() + prizeItem.GetPrefabName());
			texture = (Texture)Resources.Load(Constants.RESOURCE_PATH + prizeItem.GetPrefabPath() + prizeItem.GetImageName());
			prefab = prizePrefab;
			itemTag = "Prizes";
			IncrementPrizeOnTableCount();
			gameStateController.UpdatePrizesOnTableHash(prizeItem.GetItemType() + "," + prizeItem.GetSubType(), prizeItem.GetSubType());
		}
		else if (category == Constants.SPECIAL_COIN_TYPE)
		{
			specialCoinItem = MetaDataController.GetMetaDataController().GetSpecialCoinItem(key);
			specialCoinPrefab = (GameObject)Resources.Load(Constants.RESOURCE_PATH + specialCoinItem.GetPrefabPath() + specialCoinItem.GetPrefabName());
			// Special coins other than the giant coin get a fixed 1.35 × 1.35 × 0.95 scale; a
			// scale left at Vector3.zero means the prefab's own scale is kept.
			if (key != Constants.GIANT_COIN)
			{
				scale = new Vector3(1.35f, 1.35f, 0.95f);
			}
			// Records in PlayerPrefs that this coin is on the table; RewardAgainsSpecialCoin
			// resets the value to 0 when the coin is collected.
			if (key == Constants.KIIP_COIN)
			{
				PlayerPrefs.SetInt(Constants.IS_KIIP_ON_TABLE, 1);
				PlayerPrefs.Save();
			}
			texture = (Texture)Resources.Load(Constants.RESOURCE_PATH + specialCoinItem.GetPrefabPath() + specialCoinItem.GetImageName());
			prefab = specialCoinPrefab;
			itemTag = "SpecialCoins";
		}
		GameObject restoredItem = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		restoredItem.tag = itemTag;
		if (key == Constants.GIANT_COIN)
		{
			restoredItem.SendMessage("SetGiantShakeFlag", true);
		}
		if (scale != Vector3.zero)
		{
			restoredItem.transform.localScale = scale;
		}
		restoredItem.transform.parent = parentCoin.transform;
		// Local rotation is set after parenting, so every restored item lies at 270° on X relative
		// to ParentCoin, whatever rotation was saved.
		rotation.eulerAngles = new Vector3(270f, 0f, 0f);
		restoredItem.transform.localRotation = rotation;
		if (texture != null)
		{
			restoredItem.GetComponent<Renderer>().material.mainTexture = texture;
			// A normal map is looked up only for special coins whose material has a _BumpMap slot,
			// using the image name with "_Normal" appended; if it is missing, the plain texture
			// stays.
			if (specialCoinItem != null && restoredItem.GetComponent<Renderer>().material.HasProperty("_BumpMap"))
			{
				UnityEngine.Object normalMap = Resources.Load(Constants.RESOURCE_PATH + specialCoinItem.GetPrefabPath() + specialCoinItem.GetImageName() + "_Normal");
				if (normalMap != null)
				{
					restoredItem.GetComponent<Renderer>().material.SetTexture("_BumpMap", (Texture)normalMap);
				}
			}
		}
		// Each item gets its own metadata by message: prize metadata for prizes, special coin
		// metadata for special coins, and basic coin metadata otherwise.
		if (prizeItem == null)
		{
			if (specialCoinItem == null)
			{
				restoredItem.SendMessage("SetTableItem", tableItem);
			}
			else
			{
				restoredItem.SendMessage("SetTableItem", specialCoinItem);
			}
		}
		else
		{
			restoredItem.SendMessage("SetTableItem", prizeItem);
		}
		// The saved entry now points at the new object's transform before it is added back, and
		// only then is the old placeholder destroyed.
		tableStateItem.SetTransform(restoredItem.transform);
		AddTableStateItem(tableStateItem);
		UnityEngine.Object.Destroy(transform.gameObject);
		TableItemCollection tableItemCollection = (TableItemCollection)restoredItem.GetComponent("TableItemCollection");
		tableItemCollection.isSoundPlayed = true;
	}

	/// <summary>
	/// Reuses a pooled coin when there is one, and otherwise instantiates a new coin under
	/// ParentCoin at the origin. The coin then gets basic coin metadata, reset sound flags and a Y
	/// rotation of plus or minus autoRotationY, picked from a random value in [-1, 1] where 0
	/// counts as plus, so 30 gives 30° or -30°. Each returned coin is also recorded as a
	/// TableStateItem.
	/// </summary>
	public virtual GameObject GetCoinFromPool(float autoRotationY)
	{
		GameObject gameObject = null;
		if (parentCoinObject == null)
		{
			parentCoinObject = GameObject.Find("ParentCoin");
		}
		if (coinPrefab == null)
		{
			coinPrefab = (GameObject)Resources.Load("Prefabs/ObjectPrefabs/coin");
		}
		// Takes the first entry the Hashtable yields; the break right after Remove keeps the
		// enumerator from advancing over a modified table, which would throw.
		foreach (DictionaryEntry dictionaryEntry in coinsPool)
		{
			gameObject = (GameObject)dictionaryEntry.Value;
			coinsPool.Remove(dictionaryEntry.Key);
			gameObject.transform.rotation = coinPrefab.transform.rotation;
			gameObject.GetComponent<Rigidbody>().useGravity = true;
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			gameObject.SetActive(true);
			break;
		}
		if (gameObject == null)
		{
			gameObject = (GameObject)UnityEngine.Object.Instantiate(coinPrefab, Vector3.zero, coinPrefab.transform.rotation);
			gameObject.transform.parent = parentCoinObject.transform;
		}
		if (tableItem == null)
		{
			tableItem = metaDataController.GetTableItem(Constants.BASIC_COIN);
		}
		TableItemCollection tableItemCollection = (TableItemCollection)gameObject.GetComponent("TableItemCollection");
		tableItemCollection.SetTableItem(tableItem);
		tableItemCollection.isSoundPlayed = false;
		tableItemCollection.isSliderSoundPlayed = false;
		float random = UnityEngine.Random.Range(-1f, 1f);
		float sign = random >= 0f ? 1f : -1f;
		float rotationY = sign * autoRotationY;
		Vector3 eulerAngles = gameObject.transform.eulerAngles;
		eulerAngles.y = rotationY;
		gameObject.transform.eulerAngles = eulerAngles;
		gameObject.tag = "Coins";
		TableStateItem tableStateItem = new TableStateItem();
		tableStateItem.SetItemId(tableItem.GetItemId());
		tableStateItem.SetCategory(Constants.COIN_TYPE);
		tableStateItem.SetItemType(tableItem.GetItemType());
		tableStateItem.SetSubType(tableItem.GetSubType());
		tableStateItem.SetTransform(gameObject.transform);
		AddTableStateItem(tableStateItem);
		return gameObject;
	}

	/// <summary>
	/// The pool accepts a coin while it holds 25 or fewer, so it can reach 26; with 26 already
	/// pooled, the coin is destroyed. A coin that is already pooled would make Add throw on its
	/// duplicate Transform key. Pooled coins are moved off to (100, 100, 100), made kinematic,
	/// untagged so tag searches skip them, and deactivated.
	/// </summary>
	public virtual void AddCoinToPoolAndRelocate(GameObject @object)
	{
		if (coinsPool.Count <= 25)
		{
			coinsPool.Add(@object.transform, @object);
			@object.transform.position = new Vector3(100f, 100f, 100f);
			@object.GetComponent<Rigidbody>().useGravity = false;
			@object.GetComponent<Rigidbody>().isKinematic = true;
			@object.tag = "Untagged";
			@object.SetActive(false);
		}
		else
		{
			UnityEngine.Object.Destroy(@object);
		}
	}

	public virtual void AddPrize(PrizeItem prizeItem)
	{
		gameStateInstance.AddPrizeItem(prizeItem);
	}

	/// <summary>
	/// Takes one of each of the four subtypes "itemType,1" to "itemType,4" from the stored prizes.
	/// </summary>
	public virtual void RemoveOnePrize(string itemType)
	{
		gameStateInstance.DecrementPrizeCount(itemType + ",1");
		gameStateInstance.DecrementPrizeCount(itemType + ",2");
		gameStateInstance.DecrementPrizeCount(itemType + ",3");
		gameStateInstance.DecrementPrizeCount(itemType + ",4");
	}

	/// <summary>
	/// Returns null when the player holds no prize under the key.
	/// </summary>
	public virtual PrizeItem GetPrizeItem(string key)
	{
		Hashtable prizes = gameStateInstance.GetPrizes();
		PrizeItem result;
		if (prizes.Contains(key))
		{
			result = (PrizeItem)prizes[key];
		}
		else
		{
			result = null;
		}
		return result;
	}

	/// <summary>
	/// Picks the subtype for the next prize. The candidate is the subtype with the lowest count, or
	/// the first missing subtype among 2 to 4, which ends the scan; if subtype 1 is missing, the
	/// candidate stays 1. With counts 3, 1, 2 and subtype 4 missing, the candidate goes to 2 and
	/// then to 4. Rolls of 0 to 60 keep the candidate, and any other roll draws a different subtype
	/// from GenerateRandomNumber(1, 4).
	/// </summary>
	public virtual int GetPrizeItemKeyWithMinimumCount(int itemId)
	{
		Hashtable prizes = gameStateInstance.GetPrizes();
		PrizeItem prizeItem = null;
		int count = 0;
		int candidate = 1;
		int minimumCount = 0;
		bool hasFirstSubType = true;
		string key = itemId + "," + candidate;
		if (prizes.Contains(key))
		{
			prizeItem = (PrizeItem)prizes[key];
			count = prizeItem.GetCount();
			minimumCount = count;
		}
		else
		{
			hasFirstSubType = false;
		}
		if (hasFirstSubType)
		{
			for (int i = 2; i <= 4; i++)
			{
				key = itemId + "," + i;
				if (prizes.Contains(key))
				{
					prizeItem = (PrizeItem)prizes[key];
					count = prizeItem.GetCount();
					if (count < minimumCount)
					{
						minimumCount = count;
						candidate = i;
					}
				}
				else
				{
					candidate = i;
					break;
				}
			}
		}
		int roll = Utility.GenerateRandomNumber(0, 99);
		int result;
		if (roll >= 0 && roll <= 60)
		{
			result = candidate;
		}
		else
		{
			int otherSubType = 0;
			while (true)
			{
				otherSubType = Utility.GenerateRandomNumber(1, 4);
				if (candidate != otherSubType)
				{
					break;
				}
			}
			result = otherSubType;
		}
		return result;
	}

	public virtual void PrintPrizes()
	{
		Hashtable prizes = gameStateInstance.GetPrizes();
		foreach (DictionaryEntry dictionaryEntry in prizes)
		{
			PrizeItem prizeItem = (PrizeItem)dictionaryEntry.Value;
		}
	}

	public virtual void IncrementPrizeOnTableCount()
	{
		prizeOnTableCount++;
		if (Constants.DEBUG)
		{
			Debug.Log("Incrementing... current prize count: " + prizeOnTableCount);
		}
	}

	/// <summary>
	/// Lowers the count but never below zero.
	/// </summary>
	public virtual void DecrementPrizeOnTableCount()
	{
		prizeOnTableCount--;
		if (prizeOnTableCount < 0)
		{
			prizeOnTableCount = 0;
		}
		if (Constants.DEBUG)
		{
			Debug.Log("Decrementing... current prize count: " + prizeOnTableCount);
		}
	}

	/// <summary>
	/// A value of 0 removes the key, and any other value stores it; the table is created on first
	/// use.
	/// </summary>
	public virtual void UpdatePrizesOnTableHash(string key, int val)
	{
		if (prizesOnTableHash == null)
		{
			prizesOnTableHash = new Hashtable();
		}
		if (val == 0)
		{
			prizesOnTableHash.Remove(key);
		}
		else
		{
			prizesOnTableHash[key] = val;
		}
	}

	public virtual Hashtable GetPrizesOnTableHash()
	{
		if (prizesOnTableHash == null)
		{
			prizesOnTableHash = new Hashtable();
		}
		return prizesOnTableHash;
	}

	public virtual void IncrementBasketCoins()
	{
		basketCoins += 1f;
	}

	public virtual void DecrementBasketCoins()
	{
		basketCoins -= 1f;
	}

	public virtual void IncrementLeftGutterCoins()
	{
		leftGutterCoins++;
	}

	public virtual void DecLeftGutterCoins()
	{
		leftGutterCoins -= 1f;
	}

	public virtual void IncrementRightGutterCoins()
	{
		rightGutterCoins++;
	}

	public virtual void DecrementRightGutterCoins()
	{
		rightGutterCoins -= 1f;
	}

	public virtual float GetBasketCoins()
	{
		return basketCoins;
	}

	public virtual void SetBasketCoins(float val)
	{
		basketCoins = val;
	}
	
	public virtual float GetLeftGutterCoins()
	{
		return leftGutterCoins;
	}
	
	public virtual void SetLeftGutterCoins(float val)
	{
		leftGutterCoins = val;
	}
	
	public virtual float GetRightGutterCoins()
	{
		return rightGutterCoins;
	}
	
	public virtual void SetRightGutterCoins(float val)
	{
		rightGutterCoins = val;
	}
	
	public virtual int GetPrizeOnTableCount()
	{
		return prizeOnTableCount;
	}
	
	public virtual void SetPrizeOnTableCount(int val)
	{
		prizeOnTableCount = val;
	}
	
	public virtual int GetSlotCard()
	{
		return gameStateInstance.GetUserStats().GetSlotCards();
	}

	/// <summary>
	/// Writes the updated stats back through SetUserStatistics; val is added as given.
	/// </summary>
	public virtual void IncrementSlotCards(int val)
	{
		if (gameStateInstance != null)
		{
			UserStats userStats = gameStateInstance.GetUserStats();
			userStats.SetSlotCards(userStats.GetSlotCards() + val);
			gameStateInstance.SetUserStatistics(userStats);
		}
	}

	public virtual void IncrementBtcdDollars(int val)
	{
		if (gameStateInstance != null)
		{
			UserStats userStats = gameStateInstance.GetUserStats();
			userStats.SetBtcdDollars(userStats.GetBtcdDollars() + val);
			gameStateInstance.SetUserStatistics(userStats);
		}
	}

	/// <summary>
	/// A coroutine, so nothing runs until it is started, for example through StartCoroutine. Each
	/// reward type posts its message and changes the matching stat. Only the thirty-percent silver
	/// conversion waits 0.5 seconds before acting, and the coin reward only stores its amount in
	/// prizeRedeemCoinReward.
	/// </summary>
	public virtual IEnumerator RewardAgainstRedemption(int rewardType, int rewardAmount)
	{
		UserStats userStats = gameStateInstance.GetUserStats();
		string defaultColor = "[ffffff]";
		if (rewardType == Constants.REWARD_COIN)
		{
			prizeRedeemCoinReward = rewardAmount;
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowPrizeRedemption", StringConstants.CONGRATULATIONS + rewardAmount + StringConstants.COINS_ADDITION);
		}
		else if (rewardType == Constants.REWARD_SLOT_CARD)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowPrizeRedemption", StringConstants.CONGRATULATIONS + StringConstants.AWARDED + rewardAmount + StringConstants.SPIN_TOKENS);
			IncrementSlotCards(rewardAmount);
		}
		else if (rewardType == Constants.REWARD_SIDE_WALL_TIME)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowPrizeRedemption", StringConstants.CONGRATULATIONS + StringConstants.SIDE_WALL_DURATION_INCREASED);
			userStats.SetDeltaSideWallTime(userStats.GetDeltaSideWallTime() + rewardAmount);
		}
		else if (rewardType == Constants.REWARD_COINS_FOR_GIANT)
		{
			// The message shows the full giant coin payout: the earlier bonus plus this reward
			// plus the coin's base value. Only the bonus part is stored.
			int giantCoinPayout = userStats.GetDeltaCoinsOnGiant() + rewardAmount + MetaDataController.GetMetaDataController().GetSpecialCoinItem(Constants.GIANT_COIN).GetCoinValue();
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowPrizeRedemption", StringConstants.CONGRATULATIONS + giantCoinPayout + StringConstants.GIANT_COIN_SHOWER);
			userStats.SetDeltaCoinsOnGiant(userStats.GetDeltaCoinsOnGiant() + rewardAmount);
		}
		else if (rewardType == Constants.REWARD_COINS_FOR_SHOWER)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowPrizeRedemption", StringConstants.CONGRATULATIONS + rewardAmount + defaultColor + StringConstants.COINS_ADDED_TO_COIN_SHOWER);
			userStats.SetDeltaCoinsOnShower(userStats.GetDeltaCoinsOnShower() + rewardAmount);
		}
		else if (rewardType == Constants.REWARD_SILVER_RATE)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowPrizeRedemption", StringConstants.CONGRATULATIONS + StringConstants.NEW_COIN_WILL_CHANGE_TO_SILVER);
			// -1 means no rate has been set and installs the default; otherwise the rate drops by
			// one per reward but stops at 2, so 5 becomes 4, 3 becomes 2 and 2 stays 2.
			int basicToSilverRate = userStats.GetBasicToSilverRate();
			if (basicToSilverRate == -1)
			{
				userStats.SetBasicToSilverRate(Constants.DEFAULT_SILVER_RATE);
			}
			else if (basicToSilverRate > 2)
			{
				userStats.SetBasicToSilverRate(basicToSilverRate - 1);
			}
		}
		else if (rewardType == Constants.REWARD_COIN_BANK_LIMIT)
		{
			// Changes the regen limit on the current level's metadata object and asks observers to
			// reload their configuration.
			Level level = gameStateInstance.GetCurrentLevelMetaData();
			int regenLimit = level.GetRegenLimit() + rewardAmount;
			level.SetRegenLimit(regenLimit);
			gameStateInstance.SetCurrentLevelMetaData(level);
			NotificationCenter.DefaultCenter().PostNotification(this, "UpdateConfigurations");
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowPrizeRedemption", StringConstants.CONGRATULATIONS + StringConstants.COIN_BANK_LIMIT_HAVE_INCREASED_TO + regenLimit + defaultColor + ".");
		}
		else if (rewardType == Constants.REWARD_SIDE_WALL_ACITVATE)
		{
			IncrementWallCoinCount();
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowPrizeRedemption", StringConstants.CONGRATULATIONS + StringConstants.SIDE_WALL_COUNT_INCREASED);
		}
		else if (rewardType == Constants.REWARD_REGULAR_TO_SILVER_30)
		{
			yield return new WaitForSeconds(0.5f);
			Convert30BasicCoinsToSilver();
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowPrizeRedemption", StringConstants.CONGRATULATIONS + StringConstants.THIRTY_PERCENT_COIN_CHANGED_TO_SILVER);
		}
		yield break;
	}

	/// <summary>
	/// Converts round(BASIC_TO_SILVER_PERCENTAGE × number of coins tagged "Coins") basic coins,
	/// taken in the order FindGameObjectsWithTag returns them. Each coin's position and rotation
	/// are read before pooling, because pooling moves it off-table, and a pooled silver coin is
	/// then placed there.
	/// </summary>
	public virtual void Convert30BasicCoinsToSilver()
	{
		GameObject[] coins = GameObject.FindGameObjectsWithTag("Coins");
		int coinsToConvert = (int)Mathf.Round(Constants.BASIC_TO_SILVER_PERCENTAGE * coins.Length);
		GameObject gameObject = null;
		if (specialCoinGenerationController == null)
		{
			specialCoinGenerationController = SpecialCoinGenerationController.GetSpecialCoinGenerationController();
		}
		for (int i = 0; i < coinsToConvert; i++)
		{
			Vector3 position = coins[i].transform.position;
			Vector3 eulerAngles = coins[i].transform.eulerAngles;
			AddCoinToPoolAndRelocate(coins[i]);
			gameObject = specialCoinGenerationController.GetSpecialCoinFromPool(Constants.SILVER_COIN);
			gameObject.transform.position = position;
			gameObject.transform.eulerAngles = eulerAngles;
		}
	}

	public virtual void RewardAgainstSpecialCoin(Notification notification)
	{
		string key = (string)notification.data;
		RewardAgainsSpecialCoin(key);
	}

	/// <summary>
	/// Looks up the special coin's metadata by key and then applies its reward.
	/// </summary>
	public virtual void RewardAgainsSpecialCoin(string key)
	{
		TableItem specialCoinItem = metaDataController.GetSpecialCoinItem(key);
		RewardAgainsSpecialCoin(key, specialCoinItem);
	}

	/// <summary>
	/// Applies the reward for a collected special coin. A red coin starts a shower and spawns a
	/// giant coin, a shower coin runs a shower lengthened by the redeemed bonus, and a bucket coin
	/// starts the bucket timer. Silver and XP coins grant XP, and silver also grants coins. A giant
	/// coin pays its value plus the redeemed giant bonus, and keys not listed here do nothing. The
	/// activation time serves as a shower length, a slot card count or a timer depending on the
	/// coin.
	/// </summary>
	public virtual void RewardAgainsSpecialCoin(string key, TableItem specialCoin)
	{
		if (coinGenerationController == null)
		{
			coinGenerationController = (CoinGenerationController)GameObject.FindGameObjectWithTag("MainCamera").GetComponent("CoinGenerationController");
		}
		UserStats userStats = gameStateInstance.GetUserStats();
		if (key.Equals(Constants.RED_COIN))
		{
			coinGenerationController.CoinShower((int)specialCoin.GetActivationTime());
			SpecialCoinGenerationController.GetSpecialCoinGenerationController().GenerateSpecialCoin(Constants.GIANT_COIN, Vector3.zero);
		}
		else if (key.Equals(Constants.SHOWER_COIN))
		{
			coinGenerationController.CoinShower((int)(specialCoin.GetActivationTime() + userStats.GetDeltaCoinsOnShower()));
		}
		else if (key.Equals(Constants.BUCKET_COIN))
		{
			gameStateController.ActivateBucket(specialCoin);
		}
		else if (key.Equals(Constants.WALL_COIN))
		{
			IncrementWallCoinCount();
		}
		else if (key.Equals(Constants.SLOTS_COIN))
		{
			IncrementSlotCards((int)specialCoin.GetActivationTime());
		}
		else if (key.Equals(Constants.KIIP_COIN))
		{
			// Clears the on-table flag set by GenerateTableState and stores the collection time as
			// text in PlayerPrefs before the Kiip moment is saved.
			DateTime time = Utility.GetTime();
			if (Constants.DEBUG)
			{
				Debug.Log("kiip 1st time Basket time: " + time);
			}
			PlayerPrefs.SetInt(Constants.IS_KIIP_ON_TABLE, 0);
			PlayerPrefs.SetString(Constants.KIIP_COIN_TIME, string.Empty + time);
			PlayerPrefs.Save();
			Kiip.saveMoment("Kiip Donut Bank");
		}
		else if (key.Equals(Constants.SILVER_COIN) || key.Equals(Constants.XP30_COIN) || key.Equals(Constants.XP15_COIN) || key.Equals(Constants.XP45_COIN))
		{
			IncrementXp(specialCoin.GetXpValue());
			if (key.Equals(Constants.SILVER_COIN))
			{
				NotificationCenter.DefaultCenter().PostNotification(this, "PlayCoinAddAnimation", specialCoin.GetCoinValue());
				IncrementCoins(specialCoin.GetCoinValue());
			}
		}
		else if (key.Equals(Constants.GIANT_COIN))
		{
			int payout = specialCoin.GetCoinValue() + GetUserStats().GetDeltaCoinsOnGiant();
			Debug.Log(" ========================== ");
			Debug.Log(" ** Going to award Giant Coin ");
			Debug.Log(" ** Current User stats:  " + GetUserStats().GetCoins());
			Debug.Log(" ** Updated User stats:  " + payout);
			Debug.Log(" ========================== ");
			NotificationCenter.DefaultCenter().PostNotification(this, "PlayCoinAddAnimation", payout);
			IncrementCoins(payout);
		}
	}
	
	public virtual void IncrementWallCoinCount()
	{
		gameStateInstance.IncrementWallCoinCount();
	}
	
	public virtual void DecrementWallCoinCount()
	{
		gameStateInstance.DecrementWallCoinCount();
	}
	
	public virtual bool GetIsBucketCoinActive()
	{
		return isBucketCoinActive;
	}

	/// <summary>
	/// Flips the flag and broadcasts the new value; bucketTimeEvent names this method, so the same
	/// toggle both starts and ends the effect.
	/// </summary>
	public virtual void ToggleIsBucketCoinActive()
	{
		isBucketCoinActive = !isBucketCoinActive;
		NotificationCenter.DefaultCenter().PostNotification(this, "GutterGlowNotification", isBucketCoinActive);
	}

	public virtual bool GetIsWallCoinActive()
	{
		return isWallCoinActive;
	}
	
	public virtual void SetIsWallCoinActive(bool val)
	{
		isWallCoinActive = val;
	}
	
	/// <summary>
	/// Marks the walls active before posting the sound and playing the up animations on all three
	/// wall objects.
	/// </summary>
	public virtual void PlayWallsUpAnimation()
	{
		SetIsWallCoinActive(true);
		if (walls1 == null)
		{
			walls1 = GameObject.Find("Walls1");
			walls2 = GameObject.Find("Walls2");
			walls3 = GameObject.Find("Walls3");
		}
		NotificationCenter.DefaultCenter().PostNotification(this, "PlayWallSound");
		walls1.GetComponent<Animation>().Play("up1");
		walls2.GetComponent<Animation>().Play("up2");
		walls3.GetComponent<Animation>().Play("up3");
	}
	
	public virtual void PlayWallsDownAnimation()
	{
		SetIsWallCoinActive(false);
		if (walls1 == null)
		{
			walls1 = GameObject.Find("Walls1");
			walls2 = GameObject.Find("Walls2");
			walls3 = GameObject.Find("Walls3");
		}
		NotificationCenter.DefaultCenter().PostNotification(this, "PlayWallSound");
		walls1.GetComponent<Animation>().Play("down1");
		walls2.GetComponent<Animation>().Play("down2");
		walls3.GetComponent<Animation>().Play("down3");
	}

	/// <summary>
	/// Uses one stored wall charge only when the walls are down and the count is above zero;
	/// otherwise nothing changes.
	/// </summary>
	public virtual void ActivateWalls()
	{
		if (isWallCoinActive)
		{
			return;
		}
		if (gameStateInstance.GetUserStats().GetWallCoinCount() > 0)
		{
			DecrementWallCoinCount();
			ActivateWalls(metaDataController.GetSpecialCoinItem(Constants.WALL_COIN));
		}
	}

	/// <summary>
	/// The time event is built once and reused, and the call returns early while walls are already
	/// up, so an active period is not restarted. Otherwise the walls go up and wallTimeEvent, which
	/// names PlayWallsDownAnimation, is registered with the timer controller.
	/// </summary>
	public virtual void ActivateWalls(TableItem ti)
	{
		if (wallTimeEvent == null)
		{
			UserStats userStats = gameStateInstance.GetUserStats();
			wallTimeEvent = new TimeEvent(gameStateController, "PlayWallsDownAnimation", false, (int)(ti.GetActivationTime() + userStats.GetDeltaSideWallTime()));
		}
		if (isWallCoinActive)
		{
			return;
		}
		gameStateController.PlayWallsUpAnimation();
		timerController.RegisterEvent(wallTimeEvent);
		isGameStateChanged = true;
	}
	
	public virtual void HideWallAnimation()
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "HideArrows");
	}
	
	/// <summary>
	/// The hint arrows show only once overall, tracked by the WALL_ANIM value in PlayerPrefs, and
	/// only while the game runs with no window open; they are hidden after 10 seconds. If the
	/// bucket is already active, its event is unregistered and the flag turned off, so the
	/// following toggle and registration always leave it active with a freshly registered event.
	/// </summary>
	public virtual void ActivateBucket(TableItem ti)
	{
		if (PlayerPrefs.GetInt(Constants.WALL_ANIM, 0) == 0 && !HUDScript.isAnyWindowOpen && isGameRunning)
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowArrows");
			Invoke("HideWallAnimation", 10f);
			PlayerPrefs.SetInt(Constants.WALL_ANIM, 1);
		}
		if (bucketTimeEvent == null)
		{
			bucketTimeEvent = new TimeEvent(gameStateController, "ToggleIsBucketCoinActive", false, (int)ti.GetActivationTime());
		}
		if (isBucketCoinActive)
		{
			timerController.UnRegisterEvent(bucketTimeEvent);
			gameStateController.ToggleIsBucketCoinActive();
		}
		gameStateController.ToggleIsBucketCoinActive();
		timerController.RegisterEvent(bucketTimeEvent);
	}

	/// <summary>
	/// Returns the lowest count across subtypes 1 to 4, or -1 unless all four are held; counts 2,
	/// 5, 1, 3 give 1.
	/// </summary>
	public virtual int GetMinimumPrizeCount(int itemType)
	{
		Hashtable prizes = gameStateInstance.GetPrizes();
		int minimumCount = 0;
		int result;
		if (prizes.Contains(itemType + ",1") && prizes.Contains(itemType + ",2") && prizes.Contains(itemType + ",3") && prizes.Contains(itemType + ",4"))
		{
			PrizeItem prizeItem = (PrizeItem)prizes[itemType + ",1"];
			minimumCount = prizeItem.GetCount();
			for (int i = 2; i <= 4; i++)
			{
				prizeItem = (PrizeItem)prizes[itemType + "," + i];
				if (prizeItem.GetCount() < minimumCount)
				{
					minimumCount = prizeItem.GetCount();
				}
			}
			result = minimumCount;
		}
		else
		{
			result = -1;
		}
		return result;
	}

	/// <summary>
	/// The coins are added through the "IncrementCoins" notification, which reaches
	/// IncrementCoins(Notification) through the observer registered in Start.
	/// </summary>
	public virtual void AwardKiipCoins(int kiipCoins)
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
		NotificationCenter.DefaultCenter().PostNotification(this, "ShowStatusDialog", StringConstants.CONGRATULATIONS + kiipCoins + StringConstants.SPONSORED_VIDEO + ";1");
		NotificationCenter.DefaultCenter().PostNotification(this, "IncrementCoins", kiipCoins);
	}

	/// <summary>
	/// Credits the coins that MetaDataController lists for the product id, then shows the dialog,
	/// sound and event, and finally serializes the whole game state and saves it locally so the
	/// credit is stored at once.
	/// </summary>
	public virtual void AndroidInAppCoinsReward(string pid)
	{
		Debug.Log("PID IN Android inapp : " + pid);
		MetaDataController metaDataController = MetaDataController.GetMetaDataController();
		int coins = metaDataController.GetCoins(pid);
		IncrementCoins(coins);
		string message = StringConstants.CONGRATULATIONS + coins + StringConstants.COINS_ADDITION + ";1";
		NotificationCenter.DefaultCenter().PostNotification(this, "ShowStatusDialog", message);
		NotificationCenter.DefaultCenter().PostNotification(this, "PlayInAppSound");
		NotificationCenter.DefaultCenter().PostNotification(this, "InAppEvent", coins);
		json gameState = Utility.PrepareGameState();
		string data = gameState.stringify();
		Utility.SaveGameLocally(data);
		Debug.Log("--------success");
	}
	
	public virtual void AndroidInAppFail()
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
		Debug.Log("--------fail");
	}
	
	/// <summary>
	/// The dialog text carries the ";0" suffix where the success path uses ";1".
	/// </summary>
	public virtual void AndroidInAppConsumeFail()
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
		NotificationCenter.DefaultCenter().PostNotification(this, "ShowStatusDialog", StringConstants.ANDROID_IAP_CONSUME_FAILED + ";0");
		Debug.Log("--------consume fail");
	}

}
