/*
 * Spawns prize objects onto the table and handles prize redemption through one shared instance
 * created on demand. UpdatePrizeControllerLocalReferences turns the spawn probabilities into
 * cumulative roll ranges, and GeneratePrize needs those ranges. GeneratePrize rolls a number, maps
 * it to a prize type, picks a colour, and hands the key to the private overload, which
 * instantiates the prize and records it in game state. RedeemPrize ignores repeat calls for two
 * seconds, then removes the prize, starts the reward coroutine and builds a wall post describing
 * the reward.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
[System.Serializable]
public class PrizeGenerationController : MonoBehaviour{
	[System.NonSerialized]
	public static PrizeGenerationController prizeGenerationController;
	private Probability probabilityInstance;
	
	public Vector3 dozerCenterPoint=new Vector3(0,6,-0.9f);
	
	
	private GameStateController gameStateController;
	private MetaDataController metaDataController;
	
	[System.NonSerialized]
	static bool CanRedeemPrize=true;
	  
	[System.NonSerialized]
	public static FacebookWallPost prizeRedeemFbPost;
	GameObject generatedItem;
	  
	private int itemCount;
	  
	/// <summary>
	/// If the static reference is null, creates a new GameObject carrying this component; the
	/// static field is assigned only here.
	/// </summary>
	public static PrizeGenerationController GetPrizeGenerationController ()
	{
		if (prizeGenerationController==null) {
			if(Constants.DEBUG)
				Debug.Log("Creating first instance of PrizeGenerationController");
			GameObject go=new GameObject("Prize Generation Controller");
			prizeGenerationController=(PrizeGenerationController)go.AddComponent(typeof(PrizeGenerationController));
		}
		return prizeGenerationController;
	}

	/// <summary>
	/// Must not exceed the length of the range arrays (10).
	/// </summary>
	public int totalPrizes=10;
	public int[] prizeStartRange=new int[10];
	public int[] prizeEndRange=new int[10];
	
	
	public virtual void Start () {
		NotificationCenter.DefaultCenter().AddObserver(this,"GeneratePrize");
		NotificationCenter.DefaultCenter().AddObserver(this,"RedeemPrize");
		gameStateController = GameStateController.GetGameStateController ();

	}
	
	public virtual void GeneratePrize (){
		
		if(gameStateController==null)
			gameStateController = GameStateController.GetGameStateController ();
		
		// Allows at most two prizes on the table; at two or more it returns without spawning.
		if(gameStateController.GetPrizeOnTableCount()>=2)
		{
			if(Constants.DEBUG)
				Debug.Log("Generating Prize But Count greater than 2 "+gameStateController.GetPrizeOnTableCount());
		
			return;
		}
		if(Constants.DEBUG)
			Debug.Log("Generating Prize on table total count "+gameStateController.GetPrizeOnTableCount());
		  
		int random= Utility.GenerateRandomNumber(0,99);
		
		if(Constants.DEBUG)
			Debug.Log("random for prize type: "+random);
		
		// Random drop point with x in -1.2..1.2, height 8 and z in -0.9..3.
		dozerCenterPoint=new Vector3(Utility.GenerateRandomNumber(-1.2f,1.2f),8,Utility.GenerateRandomNumber(-0.9f,3f));
		
		
			string key=string.Empty;
			int prizeType = 0;
			
		// The first matching range wins. The range index maps to the type constants in a fixed,
		// non-sequential order. If no range matches, prizeType stays 0.
		if(random>=prizeStartRange[0] && random<=prizeEndRange[0])
			prizeType=Constants.PRIZE_TYPE_3;
		else if(random>=prizeStartRange[1] && random<=prizeEndRange[1])
			prizeType=Constants.PRIZE_TYPE_2;
		else if(random>=prizeStartRange[2] && random<=prizeEndRange[2])
			prizeType=Constants.PRIZE_TYPE_10;
		else if(random>=prizeStartRange[3] && random<=prizeEndRange[3])
			prizeType=Constants.PRIZE_TYPE_6;
		else if(random>=prizeStartRange[4] && random<=prizeEndRange[4])
			prizeType=Constants.PRIZE_TYPE_9;
		else if(random>=prizeStartRange[5] && random<=prizeEndRange[5])
			prizeType=Constants.PRIZE_TYPE_5;
		else if(random>=prizeStartRange[6] && random<=prizeEndRange[6])
			prizeType=Constants.PRIZE_TYPE_1;
		else if(random>=prizeStartRange[7] && random<=prizeEndRange[7])
			prizeType=Constants.PRIZE_TYPE_8;
		else if(random>=prizeStartRange[8] && random<=prizeEndRange[8])
			prizeType=Constants.PRIZE_TYPE_4;
		else if(random>=prizeStartRange[9] && random<=prizeEndRange[9])
			prizeType=Constants.PRIZE_TYPE_7;
		
		// The colour is the sub-type that game state reports as having the fewest items for this
		// prize type.
		int colorType = gameStateController.GetPrizeItemKeyWithMinimumCount(prizeType);
		if(Constants.DEBUG)
			Debug.Log("random number for color: "+colorType);
		
		key=""+prizeType+","+colorType;
		Hashtable prizeHashOnTable = gameStateController.GetPrizesOnTableHash ();
		// If that key is already on the table, the colour steps once to the next value, wrapping 4
		// to 1. The stepped colour is not checked again.
		if (prizeHashOnTable[key] !=null) {
			colorType++;
			if(colorType>4)
				colorType=1;
			key=""+prizeType+","+colorType;
		}
		GeneratePrize(key,dozerCenterPoint);
		
	}
	/// <summary>
	/// Unknown keys return before the on-table count changes. Otherwise the prefab and texture load
	/// from RESOURCE_PATH plus the item's prefab path, and the count increments before
	/// instantiation. The object is tagged "Prizes" and given its item, then recorded both as a
	/// table state item and in the on-table hash.
	/// </summary>
	void GeneratePrize (string key,Vector3 position){
		if(Constants.DEBUG)
			Debug.Log("Going to generate Prize: "+key);
		if(metaDataController==null)
			metaDataController=MetaDataController.GetMetaDataController();
		PrizeItem prizeitem=metaDataController.GetPrizeItem(key);
		if(prizeitem == null){
			if(Constants.DEBUG)
				Debug.Log("Prize Key Not found: "+key);
			return;
		}
		GameObject prefab=(GameObject)Resources.Load(Constants.RESOURCE_PATH+prizeitem.GetPrefabPath()+prizeitem.GetPrefabName());
		
		gameStateController.IncrementPrizeOnTableCount();
		generatedItem=(GameObject)Object.Instantiate(prefab,position,prefab.transform.rotation);
		generatedItem.tag="Prizes";
		generatedItem.SendMessage("SetTableItem",prizeitem);
		generatedItem.GetComponent<Renderer>().material.mainTexture=(Texture)Resources.Load(Constants.RESOURCE_PATH+prizeitem.GetPrefabPath()+prizeitem.GetImageName());
		
		if(Constants.DEBUG)
			Debug.Log("==="+Constants.RESOURCE_PATH+prizeitem.GetPrefabPath()+prizeitem.GetImageName());

		TableStateItem stateItem=new TableStateItem();
		stateItem.SetItemId(prizeitem.GetItemId());
		stateItem.SetCategory(Constants.PRIZE_TYPE);
		stateItem.SetItemType(prizeitem.GetItemType());
		stateItem.SetSubType(prizeitem.GetSubType());
		stateItem.SetTransform(generatedItem.transform);
		gameStateController.AddTableStateItem(stateItem);
		gameStateController.UpdatePrizesOnTableHash(key,prizeitem.GetSubType());
		itemCount=itemCount+1;
	}
	
	
	
	public virtual void UpdatePrizeControllerLocalReferences ()
	{
		// Called only to make sure the shared instance exists.
		GetPrizeGenerationController();
		int[] spawnValues=ProbabilityController.GetProbabilityController().GetPrizeSpawnProbabilities();
		metaDataController=MetaDataController.GetMetaDataController();
		gameStateController=GameStateController.GetGameStateController();
		
		// Builds contiguous cumulative ranges: with spawn values 30 and 20, range 0 is 0..29 and
		// range 1 is 30..49, so range 2 starts at 50.
		prizeStartRange[0]=0;
		prizeEndRange[0]=spawnValues[0]-1;
		for(int i=1;i<totalPrizes;i++){
			prizeStartRange[i]=(spawnValues[i-1]+prizeStartRange[i-1]);
			prizeEndRange[i]=((spawnValues[i]+prizeStartRange[i])-1);
		}
	}
	
	void AllowRedeem(){
		CanRedeemPrize=true;
	}
	/// <summary>
	/// The notification data is the prize's unique ID string. Invoke schedules AllowRedeem to clear
	/// the debounce flag after two seconds.
	/// </summary>
	public virtual void RedeemPrize (Notification notification){
		
		if(CanRedeemPrize==false)
			return;
		CanRedeemPrize=false;
		Invoke("AllowRedeem",2.0f);
		string uniqueID = (string)notification.data;
		
		NotificationCenter.DefaultCenter().PostNotification(this,"ClosePopups");
		
		if(gameStateController==null)
			gameStateController=GameStateController.GetGameStateController();
		// The lookup key is the ID with ",1" appended.
		PrizeItem prizeItem=gameStateController.GetPrizeItem(uniqueID+",1");
		
		if(prizeItem!=null)
		{
			gameStateController.RemoveOnePrize(uniqueID);
			StartCoroutine(gameStateController.RewardAgainstRedemption(prizeItem.GetRewardType(),prizeItem.GetRewardAmount()));
			
			string lclMessage=null;
		
			int rewardType = prizeItem.GetRewardType();
				
			// Picks the message for the reward type; an unmatched type leaves the message null.
			if(rewardType == Constants.REWARD_COIN)
				lclMessage=StringConstants.REWARD_COIN_MSG_1+prizeItem.GetRewardAmount()+StringConstants.REWARD_COIN_MSG_2;
			else if(rewardType == Constants.REWARD_SLOT_CARD)
				lclMessage=StringConstants.REWARD_SLOT_CARD_MSG_1+prizeItem.GetRewardAmount()+StringConstants.REWARD_SLOT_CARD_MSG_2;
			else if(rewardType == Constants.REWARD_SIDE_WALL_TIME)
				lclMessage=StringConstants.REWARD_SIDE_WALL_MSG;
			else if(rewardType == Constants.REWARD_COINS_FOR_GIANT)
				lclMessage=StringConstants.REWARD_COINS_FOR_GIANT_MSG_1+prizeItem.GetRewardAmount()+StringConstants.REWARD_COINS_FOR_GIANT_MSG_2;
			else if(rewardType == Constants.REWARD_COINS_FOR_SHOWER)
				lclMessage=StringConstants.REWARD_COINS_FOR_SHOWER_MSG_1+prizeItem.GetRewardAmount()+StringConstants.REWARD_COINS_FOR_SHOWER_MSG_2;
			else if(rewardType == Constants.REWARD_SILVER_RATE)
				lclMessage=StringConstants.REWARD_SILVER_RATE_MSG;
			else if(rewardType == Constants.REWARD_COIN_BANK_LIMIT)
				lclMessage=StringConstants.REWARD_COIN_BANK_LIMIT_MSG_1+GameStateController.GetGameStateController().GetCurrentLevelMetaData().GetRegenLimit()+StringConstants.REWARD_COIN_BANK_LIMIT_MSG_2;
			else if(rewardType == Constants.REWARD_SIDE_WALL_ACITVATE)
				lclMessage=StringConstants.REWARD_SIDE_WALL_ACITVATE_MSG;
			else if(rewardType == Constants.REWARD_REGULAR_TO_SILVER_30)
				lclMessage=StringConstants.REWARD_REGULAR_TO_SILVER_30_MSG;
			
			string lclCaption=StringConstants.PRIZE_REDEEM_CAPTION;
			
			prizeRedeemFbPost=new FacebookWallPost(lclMessage,lclCaption,Constants.FACEBOOK_PRIZE_REDEEM_URL);
		}
		// Set even when no prize matched the ID.
		GameStateController.isGameStateChanged=true;
	}
}
