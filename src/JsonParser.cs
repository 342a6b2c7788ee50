/*
 * Turns server JSON strings into game model objects and hands them to the shared controllers:
 * catalogue metadata (items, in-app products, daily challenges), purchase transactions, level
 * tables, the player's saved game state and the remote configuration with spawn probabilities.
 * ParseGameState reads results left by the other parsers: prize items and challenges from
 * ParseMetaData, level data from parseLevelJson, and the config and extra-coin values from
 * ParseProbabilityTable, so those need to have run first for lookups to find data. ParseMetaData,
 * ParseGameState and ParseProbabilityTable catch every exception, and only the first one caught
 * shows the "unable to load" popup. GetGameXP and GetResteState return -1 when parsing fails.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo;
using UnityScript;

[System.Serializable]
public class JsonParser
{
	/// <summary>
	/// Shared across every instance and across ParseMetaData, ParseGameState and
	/// ParseProbabilityTable: once any of them has caught an exception, later exceptions in any of
	/// them are swallowed without a log or popup, because both sit inside the check. Nothing in
	/// this class sets it back to false.
	/// </summary>
	[System.NonSerialized]
	public static bool haveCatchDone;

	//use Utility.VerifyJSONValue(<variableName>.Value,<key type>) to check for empty values of paramters
	public virtual void ParseMetaData(System.String jsonStr)
	{
		int deviceType = Utility.GetDeviceType();
	
		
		try
		{
			MetaDataController mdController = MetaDataController.GetMetaDataController();
			GameStateController gameController = GameStateController.GetGameStateController();
			
			SimpleJSON.JSONNode jsonObj = SimpleJSON.JSON.Parse(jsonStr);
			// The catalogue sits under the top-level "data" key, with "items" holding one flat
			// array that mixes every item kind.
			SimpleJSON.JSONNode secondNode = jsonObj["data"].AsObject;
			
			SimpleJSON.JSONNode categoriesObj = secondNode["categories"].AsObject;
			
			SimpleJSON.JSONArray gameItemsArray = secondNode["items"].AsArray;
			
			Metadata metaData = new Metadata();
			
			UnityScript.Lang.Array tableItemArray	=   new UnityScript.Lang.Array();
			UnityScript.Lang.Array specialItemArray	=	new UnityScript.Lang.Array();
			UnityScript.Lang.Array prizeItemArray	=	new UnityScript.Lang.Array();
			UnityScript.Lang.Array inAppItemArray	=	new UnityScript.Lang.Array();
			UnityScript.Lang.Array dailyChallengeArray = new UnityScript.Lang.Array();
			UnityScript.Lang.Array dailyChallengeTasksArray = new UnityScript.Lang.Array();
				
			// One slot per item at most, so every in-app item the server lists has room for its id.
			string[] inAppProductIds	=	new String[gameItemsArray.Count];
			
			SimpleJSON.JSONNode gameItemObj	=		null;
		
			// Each item goes to a parser chosen by its numeric "type": 1 table coin, 2 prize, 3
			// special coin, 4 in-app product, 5 daily challenge, 6 challenge task. Items with any
			// other type are skipped silently.
			for(int i=0;i<gameItemsArray.Count;i++)
			{
				gameItemObj		=	gameItemsArray[i];
				int itemType 	= 	gameItemObj["type"].AsInt;
				if(itemType==1)
				{
					TableItem tableItem = parseCoinJson(gameItemsArray[i]);
					tableItemArray.Push(tableItem);
					
				}
				else if(itemType==2)
				{
					PrizeItem prizeItem = parsePrizeJson(gameItemsArray[i]);
					prizeItemArray.Push(prizeItem);
				}
				else if(itemType==3)
				{
					SpecialCoinItem specialItem = parseSpecialCoinJson(gameItemsArray[i]);
					specialItemArray.Push(specialItem);
				}
				else if(itemType==4)
				{
	                InAppItem inApp = parseInAppJson(gameItemsArray[i]);
	                
	                // The server's product id is rebuilt: only its last dot-separated segment is
	                // kept and prefixed with the package name. For example, an id whose last
	                // segment is "coins100" becomes the package name + ".coins100".
	                string gameId = Constants.ANDROID_PACKAGE_NAME;
	                // "."[0] is the char '.', so Split cuts the id at every dot.
	                string[]  productIdArray      = inApp.GetProductIdentifier().Split("."[0]);

					inApp.SetProductIdentifier((gameId + "." +  productIdArray[productIdArray.Length - 1]));
	                String gameType = Utility.GetGameType();
	                
	                // In-app items are kept only for the two game types checked here. For any
	                // other game type the item is parsed and its id rewritten, but it is never
	                // pushed, so no products reach the store list.
	                if(gameType == "bakerydozer")
	                {
						// When the sale flag is exactly 1, the sale volume is appended straight
						// onto the id with no separator. For example, "<package>.coins100" with
						// sale volume 50 becomes "<package>.coins10050".
						if(inApp.IsSaleEnabled()==1)
		                	inApp.SetProductIdentifier((inApp.GetProductIdentifier()+inApp.GetSaleVolume()));
		                	
						Debug.Log(" -------- "+inApp.GetProductIdentifier());
	                    inAppItemArray.Push(inApp);
	                }
	                else if(gameType == "bakerydozerk")
	                {
	                    // Rebuilds the id from segments 0, 1 and 3 of the rewritten id, with a
	                    // fixed middle part inserted. This needs at least four dot segments; with
	                    // fewer, the index throws and the whole metadata parse falls into the
	                    // catch.
	                    string[] valueType = inApp.GetProductIdentifier().Split("."[0]);
	                    inApp.SetProductIdentifier(valueType[0] + "." + valueType[1] + ".bakerydozer.am." + valueType[3]);
	                    
	                    if(inApp.IsSaleEnabled()==1)
	                   		inApp.SetProductIdentifier((inApp.GetProductIdentifier()+inApp.GetSaleVolume()));
	                   		
	                   Debug.Log(" -------- "+inApp.GetProductIdentifier());
	                    inAppItemArray.Push(inApp);
	                }
	                
				}
				else if(itemType==5)
				{
					// ParseDailyChallenge returns null for challenges not dated today or tomorrow,
					// and only non-null ones are kept. Tasks (type 6) are kept without any date
					// filter.
					DailyChallenge dc = ParseDailyChallenge(gameItemsArray[i]);
					if(dc!=null)
					dailyChallengeArray.Add(dc);
				}
				else if(itemType==6)
				{
					DailyChallengeTask dct = ParseDailyChallengeTask(gameItemsArray[i]);
					dailyChallengeTasksArray.Add(dct);
				}
			}
			
			// Slot i here matches position i in inAppItemArray, not in the original item list. For
			// example, with 10 items of which 3 are in-app products, slots 0-2 can be filled and
			// slots 3-9 stay null.
			for(int i=0;i<inAppItemArray.Count;i++)
        	{
        		InAppItem inAppItem = ((inAppItemArray[i]) as InAppItem);
        		
        		string productId = inAppItem.GetProductIdentifier();
        		// Ids containing "3000" are left out, so their slot stays null while the item
        		// itself is still passed to SetInApp below.
        		if(!productId.Contains("3000"))
        		 	inAppProductIds[i] = productId;
        	}

			if(Constants.DEBUG) Debug.Log("storeready ========= " + StoreKitHandler.IsStoreReady());
        	
			StoreKitHandler.SetInAppProductIds(inAppProductIds);
			
			// All controller setters run only after both loops finish, so a parse exception in any
			// item leaves the controllers untouched. The link call comes last because it needs
			// both the challenges and the tasks already stored.
			mdController.SetPrizeItems(prizeItemArray);
			mdController.SetTableItems(tableItemArray);
			mdController.SetSpecialCoinItems(specialItemArray);
			mdController.SetInApp(inAppItemArray);
			mdController.SetDailyChallenges(dailyChallengeArray);
			mdController.SetDailyChallengeTasks(dailyChallengeTasksArray);
			mdController.LinkDailyChallengeTasksWithDailyChallenges();
			
		}
		catch(System.Exception exp)
        {
        	// Only the first failure across the guarded parsers closes popups and shows the
        	// "unable to load" message. Later failures return quietly.
        	if(!haveCatchDone)
    		{
    			haveCatchDone = true;
	            Debug.Log("meta exception: " + exp.Message + "====" + exp.StackTrace);
	            NotificationCenter.DefaultCenter().PostNotification(this,"ClosePopups");
	            NotificationCenter.DefaultCenter().PostNotification(this,"ShowContentsNotAvailable",StringConstants.OOPS_UNABLE_TO_LOAD_GAME);
			}
        }
	}
	
	/// <summary>
	/// Copies one in-app product's fields. The product id set here is the raw server value, which
	/// ParseMetaData then rewrites.
	/// </summary>
	public virtual InAppItem parseInAppJson(SimpleJSON.JSONNode jsonObj)
    {
        InAppItem inApp = new InAppItem();
        
        inApp.SetProductIdentifier(jsonObj["productIdentifier"].Value);
        inApp.SetRewardAmount(jsonObj["rewardAmount"].AsInt);
        inApp.SetSaleEnabled(jsonObj["isSaleEnabled"].AsInt);
        inApp.SetSaleVolume(jsonObj["saleVolume"].AsInt);
        inApp.SetSalePrice(jsonObj["salePrice"].AsInt);
        inApp.SetPrice(jsonObj["price"].AsInt);
        inApp.SetDisplayOrder(jsonObj["displayOrder"].AsInt);
        inApp.SetHD(jsonObj["HD"].AsInt);
        inApp.SetExtraVolume(jsonObj["extraVolume"].Value);
        
        return inApp;
    }
    
	
    /// <summary>
    /// Expects a top-level JSON array of transactions. Unlike the other parsers it has no
    /// try/catch, so malformed input throws to the caller, and the explicit cast throws
    /// InvalidCastException if the root is not an array.
    /// </summary>
    public virtual void parseTransaction(System.String jsonStr)
    {
        SimpleJSON.JSONArray transactionTempArray    =    (SimpleJSON.JSONArray)SimpleJSON.JSON.Parse(jsonStr);
        int len          =   transactionTempArray.Count;
        UnityScript.Lang.Array metaTransactionArray   = new UnityScript.Lang.Array();
        
        for (int i = 0x0; i < len; i++)
        {
        	SimpleJSON.JSONNode transactionTemp = transactionTempArray[i];
	        Transaction transaction=new Transaction();
			transaction.SetProductIdentifier(transactionTemp["productIdentifier"].Value);
			transaction.SetTransactionId(transactionTemp["transactionId"].Value);
			transaction.SetBase64EncodedTransactionReceipt(transactionTemp["base64EncodedTransactionReceipt"].Value);
			transaction.SetRewardAmount(transactionTemp["rewardAmount"].AsInt);
			
			metaTransactionArray.Push(transaction);
        }
        
        if(Constants.DEBUG) Debug.Log("Transaction Array Length in metadata:" + metaTransactionArray.length);
        
        // Replaces the controller's transaction list with this parse result as one whole array,
        // even when it is empty.
        MetaDataController.GetMetaDataController().SetTransactions(metaTransactionArray);    
    }
    
    /// <summary>
    /// Loads the full level table from the "level" array and hands it to the metadata controller.
    /// ParseGameState later looks up levels 4 and below in this table. There is no exception
    /// handling here.
    /// </summary>
    public virtual void parseLevelJson(System.String jsonStr)
    {
        SimpleJSON.JSONNode levelNode   	=	 SimpleJSON.JSON.Parse(jsonStr);
        SimpleJSON.JSONArray gameArray		=	 levelNode["level"].AsArray;
        int len          					=    gameArray.Count;
        UnityScript.Lang.Array gameMetadataLevels   		= new UnityScript.Lang.Array();
		
		SimpleJSON.JSONNode levels		=	null;
        for (int i = 0x0; i < len; i++)
        {
        	levels	=	gameArray[i];
           	Level aLevel = new Level();
		    aLevel.SetRequiredXp(levels["requiredXP"].AsInt);
		    aLevel.SetLevelNo(levels["levelNo"].AsInt);
		    aLevel.SetRewardType(levels["rewardType"].Value);
		    aLevel.SetMaxCoinsDrop(levels["maxCoinsDrop"].AsInt);
		    aLevel.SetRegenLimit(levels["regenLimit"].AsInt);
            gameMetadataLevels.Push(aLevel);
        }
        
        if(Constants.DEBUG) Debug.Log("Level Array Length in metadata:" + gameMetadataLevels.length);
        
        MetaDataController.GetMetaDataController().SetGameLevels(gameMetadataLevels);
    }
    
	/// <summary>
	/// Builds a table coin (item type 1). Its category comes from the same "type" field used for
	/// dispatch, so when it is called from ParseMetaData the category is always 1.
	/// </summary>
	private TableItem parseCoinJson(SimpleJSON.JSONNode jsonObj)
    { 	 	
        TableItem tableItemTemp		=	new TableItem();
        tableItemTemp.SetItemId(jsonObj["itemId"].AsInt);
		tableItemTemp.SetCategory(jsonObj["type"].AsInt);
		tableItemTemp.SetItemType(jsonObj["itemType"].AsInt);
		tableItemTemp.SetSubType(jsonObj["subType"].AsInt);
		tableItemTemp.SetXpValue(jsonObj["xp"].AsInt);
		tableItemTemp.SetCoinValue(jsonObj["coinValue"].AsInt);
		tableItemTemp.SetActivationTime(jsonObj["activationTime"].AsInt);
		tableItemTemp.SetPrefabPath(jsonObj["prefabPath"].Value);
		tableItemTemp.SetPrefabName(jsonObj["prefabName"].Value);
		
		return tableItemTemp;
    }
    
    /// <summary>
    /// Builds a catalogue prize (type 2). ParseGameState later finds it by the key
    /// "itemType,subType" and copies its reward, description, coin, xp and image values onto the
    /// player's owned prizes.
    /// </summary>
    private PrizeItem parsePrizeJson(SimpleJSON.JSONNode jsonObj)
    {
		PrizeItem prizeItem			=	new PrizeItem();
		prizeItem.SetItemId(jsonObj["itemId"].AsInt);
		prizeItem.SetBonusDescription(jsonObj["description"].Value);
		prizeItem.SetXpValue(jsonObj["xp"].AsInt);
		prizeItem.SetImageName(jsonObj["imageId"].Value);
		prizeItem.SetSubType(jsonObj["subType"].AsInt);
		prizeItem.SetSellPrice(jsonObj["sellPrice"].AsInt);
		prizeItem.SetRewardType(jsonObj["rewardType"].AsInt);
		prizeItem.SetItemType(jsonObj["itemType"].AsInt);
		prizeItem.SetRewardAmount(jsonObj["rewardAmount"].AsInt);
		prizeItem.SetName(jsonObj["name"].Value);
		prizeItem.SetPrefabPath(jsonObj["prefabPath"].Value);
		prizeItem.SetPrefabName(jsonObj["prefabName"].Value);
		prizeItem.SetCategory(jsonObj["type"].AsInt);
		// The coin value, reward id and count are fixed at 0 for catalogue prizes. Owned counts
		// come from the game state instead.
		prizeItem.SetCoinValue(0);
		prizeItem.SetRewardId(0);
		prizeItem.SetCount(0);
		
		return prizeItem;
    }
    
    /// <summary>
    /// Builds a special coin (type 3) from the same fields as a table coin plus name, description
    /// and image. Its category is likewise 3 when it comes through the dispatch loop.
    /// </summary>
    private SpecialCoinItem parseSpecialCoinJson(SimpleJSON.JSONNode jsonObj)
    {
		SpecialCoinItem specialCoinItem	=	new SpecialCoinItem();
		specialCoinItem.SetItemId(jsonObj["itemId"].AsInt);
		specialCoinItem.SetDescription(jsonObj["description"].Value);
		specialCoinItem.SetXpValue(jsonObj["xp"].AsInt);
		specialCoinItem.SetCoinValue(jsonObj["coinValue"].AsInt);
		specialCoinItem.SetImageName(jsonObj["imageId"].Value);
		specialCoinItem.SetSubType(jsonObj["subType"].AsInt);
		specialCoinItem.SetItemType(jsonObj["itemType"].AsInt);
		specialCoinItem.SetName(jsonObj["name"].Value);
		specialCoinItem.SetPrefabPath(jsonObj["prefabPath"].Value);
		specialCoinItem.SetPrefabName(jsonObj["prefabName"].Value);
		specialCoinItem.SetCategory(jsonObj["type"].AsInt);
		((TableItem)specialCoinItem).SetActivationTime(jsonObj["activationTime"].AsInt);
		
		return specialCoinItem;
    }
    
    /// <summary>
    /// Builds a challenge only when its "date" falls on today or tomorrow in local time. Any other
    /// date, past or later, returns null. Numeric fields go through Double.Parse and are then
    /// truncated to int, so "3.7" becomes 3.
    /// </summary>
    private DailyChallenge ParseDailyChallenge(SimpleJSON.JSONNode jsonObj)
    {
    	// The second argument to VerifyJSONValue is the key type: 1 is used for text fields and 0
    	// for numeric ones throughout this class.
    	string phpDate						=	Utility.VerifyJSONValue(jsonObj["date"].Value,1);
	    DateTime currentDate 				=	DateTime.Now.Date;
	    DateTime phpDateObject 				=	DateTime.Parse(phpDate).Date;
	    DateTime tomorrow					=	(currentDate.AddDays(1)).Date;
	    
	    // Both comparisons use whole dates because of .Date, so the time of day in the server
	    // value does not matter. A date must equal today or tomorrow exactly to pass.
	    int result							=	DateTime.Compare(phpDateObject,currentDate);
		int result1							=	DateTime.Compare(phpDateObject,tomorrow);
		
	    if(result!=0 && result1!=0)
	    {
			Debug.Log("Challenge not required");
			return null;
		} 	
    	DailyChallenge dc					=	new DailyChallenge();
    	
		dc.SetRewardAmount((int)Double.Parse(Utility.VerifyJSONValue(jsonObj["rewardAmount"].Value,0)));
		dc.SetChallengeDescription(Utility.VerifyJSONValue(jsonObj["description"].Value,1));
		dc.SetRewardImagePath(Utility.VerifyJSONValue(jsonObj["rewardImagePath"].Value,1));
		dc.SetRewardType((int)Double.Parse(Utility.VerifyJSONValue(jsonObj["rewardType"].Value,0)));
		dc.SetRewardItem((int)Double.Parse(Utility.VerifyJSONValue(jsonObj["rewardItem"].Value,0)));
		dc.SetRewardImagePath2(Utility.VerifyJSONValue(jsonObj["rewardImagePath2"].Value,1)); 
		dc.SetRewardType2((int)Double.Parse(Utility.VerifyJSONValue(jsonObj["rewardType2"].Value,0)));
		dc.SetRewardItem2((int)Double.Parse(Utility.VerifyJSONValue(jsonObj["rewardItem2"].Value,0)));
		dc.SetRewardAmount2((int)Double.Parse(Utility.VerifyJSONValue(jsonObj["rewardAmount2"].Value,0)));
		dc.SetNoOfRewards((int)Double.Parse(Utility.VerifyJSONValue(jsonObj["noOfRewards"].Value,0)));
		dc.SetChallengeDate(phpDate);
		
		// "taskIds" holds a JSON array encoded as a string, so it is read with the separate json
		// parser rather than SimpleJSON.
		string taskArray 					= 	Utility.VerifyJSONValue(jsonObj["taskIds"].Value,0);
		
		json deserializedArray      		=   json.fromString(taskArray);
		
		Hashtable taskRecord				=	new Hashtable();
		for(int i = 0x0;i < deserializedArray.values.Length;i++)
    	{
    		// Each task id becomes an int key with an empty placeholder task. ParseGameState later
    		// looks tasks up with int keys, so the boxed keys match. A duplicate id makes
    		// Hashtable.Add throw, which aborts the whole metadata parse.
    		taskRecord.Add(int.Parse(deserializedArray.values[i].toString()),new DailyChallengeTask());
    	}
    	
		dc.SetTaskRecord(taskRecord);
		
		return dc;
    }
    
    /// <summary>
    /// Builds one challenge task (type 6). Its task id is read from "itemId", not from a "taskId"
    /// field.
    /// </summary>
    private DailyChallengeTask ParseDailyChallengeTask(SimpleJSON.JSONNode jsonObj)
    {
		DailyChallengeTask dct	= new DailyChallengeTask();
		
		dct.SetTaskName(Utility.VerifyJSONValue(jsonObj["name"].Value,1));
		dct.SetTaskDescription(Utility.VerifyJSONValue(jsonObj["description"].Value,1));
		dct.SetTaskId((int)Double.Parse(Utility.VerifyJSONValue(jsonObj["itemId"].Value,0)));
		dct.SetTaskItem((int)Double.Parse(Utility.VerifyJSONValue(jsonObj["taskItem"].Value,0)));
		dct.SetTaskImagePath(Utility.VerifyJSONValue(jsonObj["taskImagePath"].Value,1)); 
		dct.SetItemQuantity((int)Double.Parse(Utility.VerifyJSONValue(jsonObj["itemQuantity"].Value,0)));
		dct.SetTaskType((int)Double.Parse(Utility.VerifyJSONValue(jsonObj["taskType"].Value,0))); 
		
		return dct;
    }

    /// <summary>
    /// Returns the player's xp from a game-state response, or -1 if any step throws.
    /// </summary>
    public virtual int GetGameXP(System.String jsonStr)
    {
    	int gameXp =-1;
    	
    	try
		{
			
			SimpleJSON.JSONNode mainObj=SimpleJSON.JSON.Parse(jsonStr);
			SimpleJSON.JSONNode dataObj=mainObj["data"].AsObject;		
			
			SimpleJSON.JSONNode gameObj=null;
			
			// The player object is read from data.player, or from a top-level "player" when "data"
			// is empty or serializes as "{}". ParseGameState and GetResteState use the same
			// fallback.
			if(string.Empty.Equals(dataObj.ToString()) || "{}".Equals(dataObj.ToString()))
				gameObj	=mainObj["player"].AsObject;
			else	
				gameObj=dataObj["player"].AsObject;
			
			SimpleJSON.JSONNode userStats=gameObj["userStats"].AsObject;
			
			gameXp=userStats["xp"].AsInt;
			
		}
		catch(System.Exception exp)
		{
			gameXp = -1;
			Debug.Log("exception in GetGame XP: " + exp.StackTrace);
		}
		
		return gameXp;
    }
    
    
    /// <summary>
    /// Same player lookup as GetGameXP, returning the player's "resetState" value, or -1 if parsing
    /// throws.
    /// </summary>
    public virtual int GetResteState(System.String jsonStr)
    {
    	int resetState = -1;
    	try
		{
			
			SimpleJSON.JSONNode mainObj=SimpleJSON.JSON.Parse(jsonStr);
			SimpleJSON.JSONNode dataObj=mainObj["data"].AsObject;		
			
			SimpleJSON.JSONNode gameObj=null;
			
			if(string.Empty.Equals(dataObj.ToString()) || "{}".Equals(dataObj.ToString()))
				gameObj	=mainObj["player"].AsObject;
			else	
				gameObj=dataObj["player"].AsObject;
			
			resetState = gameObj["resetState"].AsInt;
			
		}
		catch(System.Exception exp)
		{
			resetState = -1;
			Debug.Log("exception in GetGame XP: " + exp.StackTrace);
		}
		
		return resetState;
    }
	
	
    /// <summary>
    /// Rebuilds the player's session from a game-state response. It builds stats, owned prizes
    /// enriched from metadata, table objects spawned in the scene and current level data. It then
    /// hands the GameState to its controller, refreshes the HUD, merges saved daily-challenge
    /// progress and may start interstitial ads. An exception at any step stops the rest; steps
    /// already done, such as spawned objects, stay in place.
    /// </summary>
    public virtual void ParseGameState(System.String jsonStr)
    {
        try
        {
            MetaDataController metaController   =   MetaDataController.GetMetaDataController();
	        GameConfiguration configController	=	GameConfiguration.GetGameConfiguration();
	        SimpleJSON.JSONNode jsonOb         		=    SimpleJSON.JSON.Parse(jsonStr);
	        SimpleJSON.JSONNode dataObj         		=    jsonOb["data"].AsObject;
	        
	        SimpleJSON.JSONNode gsObj=null;
	        
	        if("{}".Equals(dataObj.ToString()) || string.Empty.Equals(dataObj.ToString()))
	        	gsObj	=	jsonOb["player"].AsObject;
	        else	
	        	gsObj   =    dataObj["player"].AsObject;
	        
        
	        SimpleJSON.JSONNode userStatsObj    	=    gsObj["userStats"].AsObject;
	        SimpleJSON.JSONNode configurations		=	 gsObj["playerConfigurations"].AsObject;
	        
	        SimpleJSON.JSONArray prizeJsonArray		=	 gsObj["prizes"].AsArray;
	        SimpleJSON.JSONArray tableStateArray      =    gsObj["tableState"].AsArray;
	        
	        
	        UserStats stats						=	new UserStats();
	        
	        // "isNewUser" is optional. When it is absent or empty the player counts as not new
	        // (0); otherwise the text is parsed as a double and truncated.
	        String _isNewUser					=	gsObj["isNewUser"].Value;
	        
	        int isNewUser						=	0;
	        
	         
	        if(!string.Empty.Equals(_isNewUser))
	        {
	        	 isNewUser							=	(int)Double.Parse(_isNewUser);
	        	 if(Constants.DEBUG) Debug.Log("newUser: "+isNewUser);
	        }
	       
	        int noOfCoins 						=    userStatsObj["coins"].AsInt;
	       	
	       	String gameType						=	Utility.GetGameType();
	       	
	       	// The paid-user bonus is added only for new users of the two game types checked here.
	       	// The amount comes from the GameConfiguration that ParseProbabilityTable fills. For
	       	// example, 500 saved coins and a bonus of 100 give 600.
	       	if(isNewUser == 1)
	       		if(gameType.Equals("coindozer2") || gameType.Equals("coindozerhd2"))
	       		{
	       			 noOfCoins+=configController.GetExtraCoinsForPaidUsers();
	       			 if(Constants.DEBUG) Debug.Log("PaidUser = 1 adding extra coins in defualt coins"+noOfCoins);
	       		}
	          
	        stats.SetCoins(noOfCoins);
	        stats.SetXp(userStatsObj["xp"].AsInt);
	        stats.SetLevel(userStatsObj["level"].AsInt);
	        stats.SetLastLoadTime(userStatsObj["lastLoadTime"].AsInt);
	        stats.SetShakePoints(userStatsObj["shakePoints"].AsFloat);
	        stats.SetSlotCards(userStatsObj["slotCards"].AsInt);
	        stats.SetBtcdDollars(userStatsObj["btcdDollars"].AsInt);
	        stats.SetWallCoinCount(userStatsObj["wallCoinCount"].AsInt);
	        stats.SetDeltaSideWallTime(userStatsObj["deltaSideWallTime"].AsInt);
	        stats.SetDeltaCoinsOnGiant(userStatsObj["deltaCoinsOnGiant"].AsInt);
	        stats.SetDeltaCoinsOnShower(userStatsObj["deltaCoinsOnShower"].AsInt);
	        stats.SetBasicToSilverRate(userStatsObj["basicToSilverRate"].AsInt);
	        
	        // The owned prizes carry only id, name, sell price, type, subType and count. The
	        // remaining fields are copied from the catalogue prize that ParseMetaData stored.
	        int prizeArray            	       =    prizeJsonArray.Count;
	        UnityScript.Lang.Array gsprizeItemArr=    new UnityScript.Lang.Array();
	        
	        String prizeKey 			   =		string.Empty;
	        PrizeItem metaDataPrizeItem	   =		null;
	        PrizeItem gsPrizeItem;
	        SimpleJSON.JSONNode prizeObj;
	        
	        for(int i = 0x0; i < prizeArray; i++)
	        {
	            prizeObj     				     =    prizeJsonArray[i];
	            gsPrizeItem						 =	  new PrizeItem();
	            
				gsPrizeItem.SetItemId(prizeObj["prizeId"].AsInt);
				gsPrizeItem.SetName(prizeObj["name"].Value);
				gsPrizeItem.SetSellPrice(prizeObj["sellPrice"].AsInt);
				gsPrizeItem.SetItemType(prizeObj["type"].AsInt);
				gsPrizeItem.SetSubType(prizeObj["subType"].AsInt);
				gsPrizeItem.SetCount(prizeObj["count"].AsInt);
				
				// The lookup key is "<type>,<subType>". For example, type 3 with subType 1 gives
				// "3,1". If no catalogue prize matches, the owned prize keeps only the basic
				// fields read above.
				prizeKey		   					 =	  gsPrizeItem.GetItemType() + "," + gsPrizeItem.GetSubType();
				metaDataPrizeItem 	   			 =    metaController.GetPrizeItem(prizeKey);
				
				
				if(metaDataPrizeItem != null)
				{
					gsPrizeItem.SetRewardId(metaDataPrizeItem.GetRewardId());
					gsPrizeItem.SetRewardType(metaDataPrizeItem.GetRewardType());
					gsPrizeItem.SetRewardAmount(metaDataPrizeItem.GetRewardAmount());
					gsPrizeItem.SetBonusDescription(metaDataPrizeItem.GetBonusDescription());
					gsPrizeItem.SetCoinValue(metaDataPrizeItem.GetCoinValue());
					gsPrizeItem.SetXpValue(metaDataPrizeItem.GetXpValue());
					gsPrizeItem.SetImageName(metaDataPrizeItem.GetImageName());
				}
				else
					Debug.Log("In gamestate parsing metaDataPrizeItem is null only adding prizeItem basic details");
	           
	            
	            gsprizeItemArr.Push(gsPrizeItem);
	        }
	        
	        
	        // Each saved table object becomes a new scene GameObject named "object" plus its
	        // index. Its transform is passed through TableStateItem to SpawnTableState.
	        int tableArraylength               		=   		tableStateArray.Count;
	        UnityScript.Lang.Array gsTableItemArr			=   new UnityScript.Lang.Array();
	        Transform gameObjectTransform        			=   null;
	        
	        if(Constants.DEBUG) Debug.Log("TableState Size: " + tableArraylength);
	        
	        SimpleJSON.JSONNode tempTableItemObj;
	        TableStateItem tableItem;
	        int x,y,z;
	        Vector3 angle;
	        
	        for(int i = 0x0; i < tableArraylength; i++)
	        {
	            tempTableItemObj     		= 	 tableStateArray[i];
	            tableItem            		=    new TableStateItem();
	            gameObjectTransform  		=    new GameObject("object"+i).transform;
	            
	            gameObjectTransform.position      =    new Vector3(tempTableItemObj["px"].AsFloat, tempTableItemObj["py"].AsFloat, tempTableItemObj["pz"].AsFloat);
	            
	            // Rotation is read with AsInt while position uses AsFloat, so saved angles come
	            // back as whole degrees.
	            x=tempTableItemObj["rx"].AsInt;
	            y=tempTableItemObj["ry"].AsInt;
	            z=tempTableItemObj["rz"].AsInt;
	            
	            angle=new Vector3(x,y,z);
	            
	            gameObjectTransform.eulerAngles=		angle;
	            
	            gameObjectTransform.localScale    =    new Vector3(1, 1, 1);
	            
	            tableItem.SetTransform(gameObjectTransform);
	            tableItem.SetCategory(tempTableItemObj["type"].AsInt);
	            tableItem.SetItemType(tempTableItemObj["itemType"].AsInt);
	            tableItem.SetSubType(tempTableItemObj["subType"].AsInt);
	            tableItem.SetItemId(tempTableItemObj["itemId"].AsInt);
	            gsTableItemArr.Push(tableItem);
	        }
	       	
	      
	        Level level=null;
	        Level userLevel=	new Level();
	        
	       	int currentLevel	=	stats.GetLevel();
	       	
	        // Above level 4, level data comes from the game state itself and is added to the
	        // metadata controller: the current level, plus the previous level unless the player is
	        // on level 5. At level 4 or below, the level is looked up in the table loaded by
	        // parseLevelJson.
	        if(currentLevel > 4)
	        {
		        SimpleJSON.JSONNode currentMetadataLevel		=		gsObj["currentLevelMetaData"].AsObject;
		        	
		        userLevel.SetRequiredXp(currentMetadataLevel["requiredXP"].AsInt);
		        userLevel.SetLevelNo(currentMetadataLevel["levelNo"].AsInt);
		        userLevel.SetRewardType(currentMetadataLevel["rewardType"].Value);
		        userLevel.SetMaxCoinsDrop(currentMetadataLevel["maxCoinsDrop"].AsInt);
		        userLevel.SetRegenLimit(currentMetadataLevel["regenLimit"].AsInt);
	   	        
	   	        level=userLevel;
	   	        
	   	        metaController.AddNewLevel(level);
	   	        
	   	        if(currentLevel != 5)
	   	        {
		   	        userLevel=	new Level();
		   	        
		   	        Level previousLevel		=	 null;
		   	        
		   	        SimpleJSON.JSONNode previousLevelMetaDataObj	=	gsObj["previousLevelMetaData"].AsObject;
		   	        
		   	        userLevel.SetRequiredXp(previousLevelMetaDataObj["requiredXP"].AsInt);
			        userLevel.SetLevelNo(previousLevelMetaDataObj["levelNo"].AsInt);
			        userLevel.SetRewardType(previousLevelMetaDataObj["rewardType"].Value);
			        userLevel.SetMaxCoinsDrop(previousLevelMetaDataObj["maxCoinsDrop"].AsInt);
			        userLevel.SetRegenLimit(previousLevelMetaDataObj["regenLimit"].AsInt);
			        
			        previousLevel=userLevel;
	   	        
			  		metaController.AddNewLevel(previousLevel);
		   	    }
	        }
	        else
	        	level		=	metaController.GetLevelMetaData(stats.GetLevel());
	       	
			// The assembled state must be set on the controller before SpawnTableState runs, since
			// both go through the same controller.
			GameState gameState							=	null;
	        gameState									=	new GameState();
	        gameState.SetUserStatistics(stats);
	        gameState.SetPrizes(gsprizeItemArr);
	        gameState.SetCurrentLevelMetaData(level);
	        
			GameStateController controller				=   GameStateController.GetGameStateController();
	        controller.SetGameState(gameState);
	        controller.SpawnTableState(gsTableItemArr);
	        
			// The HUD is refreshed after the new state is in place. If no object is tagged
			// MainCamera or it has no HUDScript component, the null reference throws into the
			// catch below.
			GameObject mainCamera						=	GameObject.FindGameObjectWithTag("MainCamera");
	        HUDScript scriptHUD							=   (mainCamera.GetComponent("HUDScript") as HUDScript);
	        scriptHUD.UpdateHUDLocalReferences();
	        scriptHUD.UpdateConfigurations();
	        
	        // The rate-app timer is scheduled while the RATE_APP_DONE pref is 0, which is also its
	        // default when the key was never saved.
	        if(PlayerPrefs.GetInt(Constants.RATE_APP_DONE,0) == 0)
	        	controller.ScheduleRateAppTimer();
	        
	        if(Constants.DEBUG) Debug.Log("going to parse daily challnege: ");
	        
	        // An empty or "{}" daily challenge means the player has no saved progress, so the
	        // merge below is skipped.
	        string dailyChallengeJSONString = gsObj["dailyChallenge"].ToString();
	        
	        if(Constants.DEBUG) Debug.Log("In game state parsing daily challenge is: "+dailyChallengeJSONString);
	        
		    if(!"{}".Equals(dailyChallengeJSONString) && !string.Empty.Equals(dailyChallengeJSONString) )
		    {
		    	SimpleJSON.JSONNode dailyChallengeObj	=	gsObj["dailyChallenge"].AsObject;
		    	
		        string dailyChallengeDate				=	Utility.VerifyJSONValue(dailyChallengeObj["challengeDate"].Value,1);
		        
		        if(Constants.DEBUG) Debug.Log("parsing challenge date from gamestate");
		        
		        DateTime phpDateObject 					=	DateTime.Parse(dailyChallengeDate).Date;
		        
		        DailyChallengeController dailyChallengeController	=   DailyChallengeController.GetDailyChallengeController();
	        			
		        // Saved progress is merged only into the challenge the controller already holds,
		        // and only when both dates fall on the same day. Otherwise the saved progress is
		        // ignored and only a debug log is written.
		        if(dailyChallengeController.IsChallengeAvailable())
		        {
		        	DailyChallenge metaDailyChallenge				=	dailyChallengeController.GetDailyChallenge();

		        	if(Constants.DEBUG) Debug.Log("Current Daily Challenge: ===== " + metaDailyChallenge);

		        	DateTime mddate 					=	DateTime.Parse(metaDailyChallenge.GetChallengeDate()).Date;
		        	
		        	int result							=	DateTime.Compare(mddate,phpDateObject);
		        	
		        	if(result == 0)
		        	{
		        		if(Constants.DEBUG) Debug.Log("Gamestate Parsing current daily challenge matches gamestate daily challenge - updating task collected quantities of tasks");
		        		
						int challengeCompletedStatus		=	(int)Double.Parse(Utility.VerifyJSONValue(dailyChallengeObj["isChallengeCompleted"].Value,0));
						metaDailyChallenge.SetChallengeCompleted(challengeCompletedStatus);
						
						int taskId,collectedQuantity,taskCompletedStatus;
						
						
						// Each saved task entry updates the placeholder task in the record created
						// by ParseDailyChallenge, matched by its int id. A task id missing from
						// the record gives null and throws into the catch.
						SimpleJSON.JSONArray taskArray 								= 	dailyChallengeObj["tasks"].AsArray;
		        		int taskArraylength               							=   taskArray.Count;
		        		
		        		Hashtable taskRecord		=	metaDailyChallenge.GetTaskRecord();
		        		
		        		SimpleJSON.JSONNode taskObject;
		        		
		        		for(int i = 0x0; i < taskArraylength; i++)
	        			{
	        				taskObject					=	taskArray[i];
	        				taskId						=	(int)Double.Parse(Utility.VerifyJSONValue(taskObject["taskId"].Value,0));
	        				collectedQuantity			=	(int)Double.Parse(Utility.VerifyJSONValue(taskObject["collectedQuantity"].Value,0));
	        				taskCompletedStatus			=	(int)Double.Parse(Utility.VerifyJSONValue(taskObject["isTaskCompleted"].Value,0));
	        				
	        				//setting colected quantity
	        				(taskRecord[taskId] as DailyChallengeTask).SetCollectedQuantity(collectedQuantity);
	        				(taskRecord[taskId] as DailyChallengeTask).SetTaskCompleted(taskCompletedStatus);
	        				
	        				if(Constants.DEBUG) Debug.Log("dailychallenge tasks updated as per state: " + taskId +" === "+ collectedQuantity);
	        			}
	        			
	        			if(Constants.DEBUG) Debug.Log("updating tasks in daily challenge after reading from gamestate : "+ taskRecord);
		        	
		        		// The record is the same Hashtable read from the challenge and was changed
		        		// in place. It is stored back, and the challenge is then handed to the
		        		// controller again.
		        		if(taskRecord!=null)
		        		metaDailyChallenge.SetTaskRecord(taskRecord);
		        	
		        		dailyChallengeController.SetDailyChallenge(metaDailyChallenge);
		        	}
		        	else
		        		if(Constants.DEBUG) Debug.Log("In game state parsing daily challenge is outdated: gamestate daily challenge json ==="+dailyChallengeObj.Value);
		        }
		        else
		        	if(Constants.DEBUG) Debug.Log("Challenge Not Available for today: gamestate dailychallenge json ==== "+dailyChallengeObj.Value);
	        }
		    
	        String gType = Utility.GetGameType();
	        
	        // The ad flag comes from the config that ParseProbabilityTable stored with SetConfig.
	        // Ads start only when the flag is exactly 1.
	        GameConfiguration configData = metaController.GetConfig();
	        Debug.Log("Show chart boost ===  "+configData.GetShowChartBoost());
			if(1 == configData.GetShowChartBoost())
			{
				Debug.Log("gametype for android: === "+GameConfiguration.gameType);
				// Which init call runs depends on the static GameConfiguration.gameType, not on
				// the gType read just above.
				if("bakerydozer".Equals(GameConfiguration.gameType))
				{
					Prime31.Chartboost.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE", string.Empty, string.Empty, true);
				}
				else if("bakerydozerk".Equals(GameConfiguration.gameType))
				{
					Prime31.Chartboost.init("YOUR_KINDLE_CHARTBOOST_APP_ID", "YOUR_KINDLE_CHARTBOOST_APP_SIGNATURE", string.Empty, string.Empty, true);
				}
				// The startup interstitial and more-apps page are requested for caching, and the
				// interstitial is then shown right away.
				Prime31.Chartboost.cacheInterstitial("Startup");
				Prime31.Chartboost.cacheMoreApps("MoApps");
				Prime31.Chartboost.showInterstitial("Startup");
			}
			
		}
		catch(System.Exception e)
		{
			
			// Same first-failure-only popup handling as ParseMetaData. This branch logs more
			// details of the exception.
			if(!haveCatchDone)
    		{
    			haveCatchDone = true;
        		Debug.Log("game exception: " + e.Message+" ==== "+e.StackTrace	+" ==== "+e.Data+" ==== "+e.InnerException+" ==== "+e.Source+" ==== "+e.ToString());
        		NotificationCenter.DefaultCenter().PostNotification(this,"ClosePopups");
	            NotificationCenter.DefaultCenter().PostNotification(this,"ShowContentsNotAvailable",StringConstants.OOPS_UNABLE_TO_LOAD_GAME);
			}
		}
	}
    
    /// <summary>
    /// Reads remote configuration from "data": the store link, regen and message intervals, feature
    /// flags, embedded daily message, rate-app and custom-ad objects, and the spawn probability
    /// table. These values go to the game, configuration and probability controllers. The
    /// configuration is stored last with SetConfig, which ParseGameState reads for its ad flag.
    /// </summary>
    public virtual void ParseProbabilityTable(System.String configData)
    {
        try
        {
        	SimpleJSON.JSONNode jsonOb   =    SimpleJSON.JSON.Parse(configData);
	        		
	        SimpleJSON.JSONNode dataObj         =  jsonOb["data"].AsObject;

	        GameStateController gameController   =   GameStateController.GetGameStateController();
	        GameConfiguration configController	 =	 GameConfiguration.GetGameConfiguration();
	        MetaDataController  metaController	 =   MetaDataController.GetMetaDataController();
	        
	        String number   =   string.Empty;
	        int intNumber   =   -1;
	        
	        //check each os and update storelink
	        String storeLink	   =	dataObj["appStoreLink"].Value; // play store
	        
	        // An empty link falls back to a fixed store page. The phone and Android device types
	        // use this link, while iPad uses the HD link below.
	        if(storeLink == string.Empty)
	        	storeLink = "https://play.google.com/store";
	        
	        String iosLinkHD	   =	dataObj["appStoreLinkHD"].Value;
	        
	        if(iosLinkHD == string.Empty)
	        	iosLinkHD = "http://www.apple.com/itunes/";
	        
	        if (Utility.GetDeviceType() == Constants.IPHONE || Utility.GetDeviceType() == Constants.ANDROID)
	        {
	            FacebookHandler.appStoreLink   =   storeLink;
	        }
	        else if (Utility.GetDeviceType() == Constants.IPAD)
	        {
	            FacebookHandler.appStoreLink   =   iosLinkHD;
	        }
	        
	        // Each numeric setting follows the same pattern: when the value is present it is
	        // parsed as a double and truncated, otherwise a default is used. The defaults here are
	        // online regen 30, offline regen 300, offline prize message 3600 and video payout 5.
	        number   =   dataObj["onlineCoinRegenInterval"].Value;
	        
	        if (number != string.Empty)
	        {
	            intNumber   =   (int)Double.Parse(number);
	            number      =   string.Empty;
	        }
	        else
	            intNumber   =   30;

	        gameController.SetOnlineCoinRegenInterval(intNumber);
	        
	        number   =   dataObj["offlineCoinRegenInterval"].Value;

	        if (number != string.Empty)
	        {
	            intNumber   =   (int)Double.Parse(number);
	            number      =   string.Empty;
	        }
	        else
	            intNumber   =   300;

	        gameController.SetofflineCoinRegenInterval(intNumber);
	        
	        number   =   dataObj["offlinePrizeRedeemMsgInterval"].Value;

	        if (number != string.Empty)
	        {
	            intNumber   =   (int)Double.Parse(number);
	            number      =   string.Empty;
	        }
	        else
	            intNumber   =   3600;

	        gameController.SetOfflinePrizeRedeemMsgInterval(intNumber);
	        
	        number   =   dataObj["vungleCoinPayout"].Value;
	        
	        if (number != string.Empty)
	        {
	            intNumber   =   (int)Double.Parse(number);
	            number      =   string.Empty;
	        }
	        else
	            intNumber   =   5;

	        gameController.SetVungleCoinPayout(intNumber);
	        
	        number   =   dataObj["debug"].Value;
	        
	        if (number != string.Empty)
	        {
	            intNumber   =   (int)Double.Parse(number);
	            number      =   string.Empty;
	            Debug.Log("DEBUG key found in Config");
	        }
	        else
	        {
	            intNumber   =   0;
	            Debug.Log("DEBUG key not found in config");
	        }
	  
	        // The debug key can only turn Constants.DEBUG on. A value of 0 or a missing key leaves
	        // whatever value it already had.
	        if (intNumber == 1)
	            Constants.DEBUG = true;
	            
	        number   =   dataObj["extraCoinsForPaidUsers"].Value;
	        
	        if (number != string.Empty)
	        {
	            intNumber   =   (int)Double.Parse(number);
	            number      =   string.Empty;
	            Debug.Log("extraCoinsForPaidUsers key found in Config");
	        }
	        else
	        {
	            intNumber   =   0;
	            Debug.Log("extraCoinsForPaidUsers key not found in config");
	        }
			 
	        // Negative bonus values are not stored, so the configuration keeps its earlier bonus.
	        // A missing key stores 0. ParseGameState adds this value to new users' coins.
	        if (intNumber >= 0)
	        {
	        	if(Constants.DEBUG) Debug.Log("Extra Coins for Paid Users: "+intNumber);
	            configController.SetExtraCoinsForPaidUsers(intNumber);
	        }
	       
	        number   =   dataObj["showChartBoost"].Value;
	        
	        if (number != string.Empty)
	        {
	            intNumber   =   (int)Double.Parse(number);
	            number      =   string.Empty;
	            
	            if(Constants.DEBUG) Debug.Log("showChartBoost key found in Config = "+intNumber);
	        }
	        else
	        {
	            intNumber = 0;
	            if(Constants.DEBUG) Debug.Log("showChartBoost key not found in config = "+intNumber);
	        }

            // Only a value of 1 is stored, so a 0 or a missing key never clears an earlier 1 held
            // by the configuration.
            if(intNumber==1)
	        	configController.SetShowChartBoost(intNumber);
	        
	        // The key is read as "tajoyAdInterval". A missing key defaults to 180, and 0 is never
	        // stored, which keeps the earlier interval.
	        number   =   dataObj["tajoyAdInterval"].Value;
	        
	        if (number != string.Empty)
	        {
	            intNumber   =   (int)Double.Parse(number);
	            number      =   string.Empty;
	            
	            if(Constants.DEBUG) Debug.Log("TapjoyAdInterval key found in Config = " + intNumber);
	        }
	        else
	        {
	            intNumber   =   180;
	            
	            if(Constants.DEBUG) Debug.Log("TapjoyAdInterval key not found in config = " + intNumber);
	        }
	        
	        if(intNumber != 0)
	        	configController.SetTapjoyAdInterval(intNumber);
				        
	        number   =   dataObj["showDailyMessage"].Value;
	        
	        if (number != string.Empty)
	        {
	            intNumber   =   (int)Double.Parse(number);
	            number      =   string.Empty;
	        }
	        else
	            intNumber   =   0;

	        gameController.SetShowDailyMessage(intNumber);
	        
	        // The daily message, rate-app and custom-ad values are JSON objects encoded as
	        // strings, so each is parsed a second time. The daily message is set only when
	        // present.
	        String dailyMessageParams	   =	dataObj["dailyMessageParams"].Value;
	        
	        if(dailyMessageParams != string.Empty)
	        {
	        	SimpleJSON.JSONNode dmObj         =  SimpleJSON.JSON.Parse(dailyMessageParams);
	        	
	        	DailyMessage dailyMessage = new DailyMessage();
	        	dailyMessage.SetTitle(dmObj["Title"].Value);
	        	dailyMessage.SetMessage(dmObj["Message"].Value);
	        	dailyMessage.SetBtnText(dmObj["btnText"].Value);
	        	dailyMessage.SetOpenWindow(dmObj["openWindow"].AsInt);
	        	dailyMessage.SetWindowId(dmObj["windowId"].AsInt);
	        	
	        	gameController.SetDailyMessage(dailyMessage);
	        }
	        
	        String rateApp	 = dataObj["rateApp"].Value;
	        // The rate-app and custom-ad objects are always handed to the controller, left at
	        // their defaults when the key is absent.
	        RateApp rateAppMessage = new RateApp();
	        
	        if(rateApp != string.Empty)
	        {
	        	SimpleJSON.JSONNode rateAppNode         	 =  SimpleJSON.JSON.Parse(rateApp);
	        	rateAppMessage.SetRateAppMessage(rateAppNode["rateAppMessage"].Value);
	        	rateAppMessage.SetRateAppLevel(rateAppNode["rateAppLevel"].AsInt);
	        	rateAppMessage.SetAppLink(rateAppNode["appLink"].Value);
	        	rateAppMessage.SetAppLinkHD(rateAppNode["appLinkHD"].Value);
	        	rateAppMessage.SetAppLink2(rateAppNode["appLink2"].Value);
	        	rateAppMessage.SetAppLinkHD2(rateAppNode["appLinkHD2"].Value);
	        	rateAppMessage.SetTimeInterval(rateAppNode["timeInterval"].AsInt);
	        	rateAppMessage.SetEnabled(rateAppNode["isEnabled"].AsInt);
	        }
	        
	        gameController.SetRateAppModal(rateAppMessage);
	        
	        String _customAdds = dataObj["customAdds"].Value; 
	        CustomAdds customAddsObj = new CustomAdds();
	        if(_customAdds != string.Empty)
	        {
	        	SimpleJSON.JSONNode customAdds			 =  SimpleJSON.JSON.Parse(_customAdds);
	        	customAddsObj.SetMessage(customAdds["message"].Value);
	        	customAddsObj.SetTitle(customAdds["title"].Value);
	        	customAddsObj.SetInstallationReward(customAdds["installationReward"].AsInt);
	        	customAddsObj.SetIsEnabled(customAdds["isEnabled"].AsInt);
	        	customAddsObj.SetAppLink(customAdds["appLink"].Value);
	        	customAddsObj.SetAppLinkPaid(customAdds["appLinkPaid"].Value);
	        	customAddsObj.SetAppLinkHD(customAdds["appLinkHD"].Value);
	        	customAddsObj.SetAppLinkHDPaid(customAdds["appLinkHDPaid"].Value);
	        	customAddsObj.SetAppImageURL(customAdds["appImageURL"].Value);
	        	customAddsObj.SetAppImageURLPaid(customAdds["appImageURLPaid"].Value);
	        	customAddsObj.SetAppImageURLHD(customAdds["appImageURLHD"].Value);
	        	customAddsObj.SetAppImageURLHDPaid(customAdds["appImageURLHDPaid"].Value);
	       	}
	       	
	       	gameController.SetCustomAdds(customAddsObj);
	       	
	        // "SpawnTable" is also a JSON string parsed a second time. It has no empty check, so
	        // it needs to be present for the lookups below to find their values.
	        String spawnString   	   =   dataObj["SpawnTable"].Value;
	        SimpleJSON.JSONNode spawnTableJson  =  SimpleJSON.JSON.Parse(spawnString);
	        Probability prob			=	new Probability();
	        
	        SimpleJSON.JSONNode spawnProb	=	spawnTableJson["SpawnProbability"].AsObject;
	        SimpleJSON.JSONNode spawnProbSC =    spawnProb["singleCoin"].AsObject;
	        // The same ProbabilityType variable is reassigned to a fresh object for each coin
	        // kind: single, double, triple and coin attack. This way each setter receives its own
	        // instance.
	        ProbabilityType singleCoin 		=   new ProbabilityType();
	        
	        singleCoin.SetSpawnProbability(spawnProbSC["spawnProbability"].AsInt);
	        singleCoin.SetPrizeRewardProbability(spawnProbSC["prizeRewardProbability"].AsInt);
	        prob.SetSingleCoin(singleCoin);
	        
	        SimpleJSON.JSONNode spawnProbDC =    spawnProb["doubleCoin"].AsObject;
	        singleCoin 						=   new ProbabilityType();
	        singleCoin.SetSpawnProbability(spawnProbDC["spawnProbability"].AsInt);
	        singleCoin.SetPrizeRewardProbability(spawnProbDC["prizeRewardProbability"].AsInt);
	        prob.SetDoubleCoin(singleCoin);
	        
	        SimpleJSON.JSONNode spawnProbTC =    spawnProb["TripleCoin"].AsObject;
	        singleCoin 						=   new ProbabilityType();
	        singleCoin.SetSpawnProbability(spawnProbTC["spawnProbability"].AsInt);
	        singleCoin.SetPrizeRewardProbability(spawnProbTC["prizeRewardProbability"].AsInt);
	        prob.SetTripleCoin(singleCoin);
	        
	        SimpleJSON.JSONNode spawnProbCA =    spawnProb["CoinAttack"].AsObject;
	        singleCoin 						=   new ProbabilityType();
	        singleCoin.SetSpawnProbability(spawnProbCA["spawnProbability"].AsInt);
	        singleCoin.SetPrizeRewardProbability(spawnProbCA["prizeRewardProbability"].AsInt);
	        prob.SetCoinAttack(singleCoin);
	        
	        SimpleJSON.JSONNode prizeSpawnProb	=    spawnTableJson["PrizeSpawnProbability"].AsObject;
	        // Exactly ten prize slots are read, from keys "Prize1" to "Prize10" in order. Any
	        // further prize keys are ignored.
	        int[] prizeSpawnProbArray 			=   new int[10]; // fixed values ok
	        prizeSpawnProbArray[0]				=	prizeSpawnProb["Prize1"].AsInt; 
	        prizeSpawnProbArray[1]				=	prizeSpawnProb["Prize2"].AsInt;
	        prizeSpawnProbArray[2]				=	prizeSpawnProb["Prize3"].AsInt;
	        prizeSpawnProbArray[3]				=	prizeSpawnProb["Prize4"].AsInt;
	        prizeSpawnProbArray[4]				=	prizeSpawnProb["Prize5"].AsInt;
	        prizeSpawnProbArray[5]				=	prizeSpawnProb["Prize6"].AsInt;
	        prizeSpawnProbArray[6]				=	prizeSpawnProb["Prize7"].AsInt;
	        prizeSpawnProbArray[7]				=	prizeSpawnProb["Prize8"].AsInt;
	        prizeSpawnProbArray[8]				=	prizeSpawnProb["Prize9"].AsInt;
	        prizeSpawnProbArray[9]				=	prizeSpawnProb["Prize10"].AsInt;
        
	        prob.SetPrizeSpawnProbability(prizeSpawnProbArray);
	        
	        SimpleJSON.JSONNode coinSpawnProb	=    spawnTableJson["coinSpawnProbability"].AsObject;
	        prob.SetSilverCoin(coinSpawnProb["SilverCoin"].AsInt);
	        prob.SetRedCoin(coinSpawnProb["RedCoin"].AsInt);
	        prob.SetSideWallCoin(coinSpawnProb["WallCoin"].AsInt);
	        prob.SetBucketCoin(coinSpawnProb["BucketCoin"].AsInt);
	        prob.SetCoinShower(coinSpawnProb["CoinShower"].AsInt);
	        prob.SetXP15Coin(coinSpawnProb["15XPCoin"].AsInt);
	        prob.SetXP30Coin(coinSpawnProb["30XPCoin"].AsInt);
	        prob.SetXP45Coin(coinSpawnProb["45XPCoin"].AsInt);
	        prob.SetLuckyCoin(coinSpawnProb["LuckyCoin"].AsInt);
	        prob.SetSlotCoin(coinSpawnProb["SlotCoin"].AsInt);
	        prob.SetKiipCoin(coinSpawnProb["KiipCoin"].AsInt);
	        
	        ProbabilityController.GetProbabilityController().SetProbability(prob);
	        
	        // Stored last, after all configuration setters have run, so ParseGameState's GetConfig
	        // sees the final values.
	        metaController.SetConfig(configController);
		}
		catch(System.Exception exp)
        {
        	// Same first-failure-only popup handling as the other guarded parsers.
        	if(!haveCatchDone)
    		{
    			haveCatchDone = true;
	            Debug.Log("config exception: " + exp.Message+"===="+exp.StackTrace);
	            NotificationCenter.DefaultCenter().PostNotification(this,"ClosePopups");
	            NotificationCenter.DefaultCenter().PostNotification(this,"ShowContentsNotAvailable",StringConstants.OOPS_UNABLE_TO_LOAD_GAME);	
			}
        }
    }  
}
