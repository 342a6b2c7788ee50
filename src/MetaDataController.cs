/*
 * A lazily created singleton that owns one Metadata instance and answers lookups on it: in-app
 * items by list index, display order or product identifier, and table, prize, special-coin and
 * level entries by key. Its setters pass server data straight through to Metadata.
 * LinkDailyChallengeTasksWithDailyChallenges needs both challenges and tasks set first; it fills
 * each challenge's task map and passes today's challenge to DailyChallengeController.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class MetaDataController : MonoBehaviour
{

	/////////////
	// Members //
	/////////////

	[NonSerialized]
	private static MetaDataController metaDataController = null;
	private Metadata metaDataInstance = null;

	/// <summary>
	/// Stays null until the first GetMetaDataController call, and is replaced with an empty table
	/// whenever a new controller instance is built.
	/// </summary>
	[NonSerialized]
	public static Hashtable  transactionHash = null;

	///////////////////////
	// Interface Methods //
	///////////////////////
	
	public static MetaDataController GetMetaDataController()
	{
		// A destroyed controller also compares equal to null here, so a scene unload leads to a
		// new Metadata and an empty transactionHash, and earlier data is lost.
		if(metaDataController == null)
		{
			if(Constants.DEBUG)
				Debug.Log("Creating first instance of MetaDataController");
			
			GameObject singleton = new GameObject("Meta Data Controller");
			
			metaDataController = (MetaDataController) singleton.AddComponent(typeof(MetaDataController));
			
			metaDataController.metaDataInstance = new Metadata();

			transactionHash = new Hashtable ();
		}
		return metaDataController;
	}
	
	public virtual void SetTransactions(UnityScript.Lang.Array transArray)
	{
		// Each element must be a Transaction or the cast throws. A repeated product identifier
		// overwrites the earlier entry, and entries are never removed here, so repeated calls
		// merge.
		foreach ( Transaction trans in transArray) {
			
			transactionHash[trans.GetProductIdentifier()] = trans;
		}
	}

	public virtual InAppItem GetInAppItemForDisplayOrder(int displayOrder)
	{
		var inAppList = metaDataInstance.GetInApp();
		int length = inAppList.length;

		var inAppItem = new InAppItem();
	    
		// A linear scan returns the first item with the given display order: with orders 3, 1, 2,
		// a request for 1 gives the second item. No match returns null.
		for (int i = 0; i < length; i++) 
		{
			inAppItem = (InAppItem)inAppList[i];
	  
			if(inAppItem.GetDisplayOrder() == displayOrder)
			{
				return inAppItem;
			}
		}

		return null;
	}

	public virtual int GetCoins(int index)
	{
		var inAppList = metaDataInstance.GetInApp();
		int length = inAppList.length;
		int coins = 0;
		// Only the upper bound is checked: with 4 items, an index of 4 or more yields 0 coins.
		if(index < length)
		{
			var inAppItem = (InAppItem) inAppList[index];
			coins = inAppItem.GetRewardAmount();
		}
		return coins;
	}

	public virtual int GetCoins(String productIdentifier)
	{
		// The lookup table is rebuilt from the whole list on every call, and with duplicate
		// identifiers the last item wins. An unknown identifier leaves item null, so
		// GetRewardAmount throws NullReferenceException.
		Hashtable inAppItemHash = new Hashtable();

		var inAppList = metaDataInstance.GetInApp();

		InAppItem inAppItem;
		
		foreach(InAppItem tmp in inAppList)
		{
			inAppItem = tmp;
			inAppItemHash[inAppItem.GetProductIdentifier()] = inAppItem;
		}

		var item = (InAppItem)inAppItemHash[productIdentifier];
		return item.GetRewardAmount();
	}

	 public virtual String GetProductId(int index)
	 {
		var inAppList = metaDataInstance.GetInApp();
		int length = inAppList.length;
		String productId = String.Empty;
		if(index < length)
		{
			var inAppItem = (InAppItem) inAppList[index];
			productId = inAppItem.GetProductIdentifier();
		}
		return productId;
	 }

	public virtual String GetProductIdForDisplayOrder(int displayOrder)
	{
		var inAppList = metaDataInstance.GetInApp();
		int length = inAppList.length;

		var inAppItem = new InAppItem();
	    
		// Uses the same first-match scan as GetInAppItemForDisplayOrder, but returns String.Empty
		// instead of null when nothing matches.
		for (int i = 0; i < length; i++) 
		{
			inAppItem = (InAppItem)inAppList[i];
	  
			if(inAppItem.GetDisplayOrder() == displayOrder)
			{
				return inAppItem.GetProductIdentifier();
				
			}
		}
		return String.Empty;
	}

	public virtual TableItem GetTableItem(String key)
	{
		var tableItemHash = metaDataInstance.GetTableItems();
		TableItem tableItem = null;
		if(tableItemHash.Contains(key))
		{
			tableItem = (TableItem) tableItemHash[key];
		}
		   
		foreach(DictionaryEntry dictEntry in tableItemHash)
		{
			var item = (TableItem) dictEntry.Value;
		}
		return tableItem;    
	}

	public virtual PrizeItem GetPrizeItem(string key)
	{
		var prizeItemHash = metaDataInstance.GetPrizeItems();
		PrizeItem prizeItem = null;
		// A missing key returns null, and the log lines run only when Constants.DEBUG is set.
		if(prizeItemHash.Contains(key))
		{
			if(Constants.DEBUG)
				Debug.Log("prize Item  exist in metadata "+key);
			prizeItem = (PrizeItem) prizeItemHash[key];
		}
		else
		{
			if(Constants.DEBUG)
				Debug.Log("prize Item doesnt exist in metadata "+key);
		}
		return prizeItem;    
	}

	public virtual SpecialCoinItem GetSpecialCoinItem(String key)
	{
		var specialCoinItemHash = metaDataInstance.GetSpecialCoinItems();
		
		SpecialCoinItem specialCoinItem = null;
		if(specialCoinItemHash.Contains(key))
		{
			if(Constants.DEBUG)
				Debug.Log("Special Coin Item  exist in metadata");
			specialCoinItem = (SpecialCoinItem) specialCoinItemHash[key];
		}
		else
		{
			if(Constants.DEBUG)
				Debug.Log("Special Coin Item doesnt exist in metadata");
		}
		
		return specialCoinItem;    
	}

	public virtual Level GetLevelMetaData(int level)
	{
		var gameLevel = metaDataInstance.GetLevels();
	    
		if(Constants.DEBUG)
			Debug.Log("hashtable of levels count: "+ gameLevel.Count);

		// The key is the boxed int, so only entries stored under an int equal to level match. A
		// missing level returns null, because casting null succeeds.
		return (Level) gameLevel[level];
	}

	public virtual GameConfiguration GetConfig()
	{
		return metaDataInstance.GetGameConfig();
	}

	public virtual void SetConfig(GameConfiguration config)
	{
		metaDataInstance.SetGameConfig(config);
	}

    public virtual void SetInApp(UnityScript.Lang.Array inApp)
    {
    	metaDataInstance.SetInApp(inApp);
    }

	public virtual void SetGameLevels(UnityScript.Lang.Array levels)
	{
    	metaDataInstance.SetLevels(levels);
	}

	public virtual void SetPrizeItems(UnityScript.Lang.Array prizeItems)
	{
    	metaDataInstance.SetPrizeItems(prizeItems);
	}

	public virtual void SetTableItems(UnityScript.Lang.Array tableItems)
	{
    	metaDataInstance.SetTableItems(tableItems);
	}
	
	public virtual void SetSpecialCoinItems(UnityScript.Lang.Array specialCoinItems)
	{
    	metaDataInstance.SetSpecialCoinItems(specialCoinItems);
	}

	public virtual void SetDailyChallenges(UnityScript.Lang.Array dailyChallenges)
	{
		metaDataInstance.SetDailyChallenges(dailyChallenges);
	}

	public virtual void SetDailyChallengeTasks(UnityScript.Lang.Array dailyChallengeTasks)
	{
		metaDataInstance.SetDailyChallengeTasks(dailyChallengeTasks);
	}

	public virtual void AddNewLevel(Level level)
	{
		metaDataInstance.AddNewLevel(level);
	}


    public virtual void GetTableItemByName()
    {
    }

	public virtual void PrintLevels()
	{
		var gameLevels = metaDataInstance.GetLevels();

		foreach(DictionaryEntry de in gameLevels)
		{
			var level = ((Level) de.Value);
		}
	}

	public virtual Metadata GetMetaDataInstance()
	{
		return metaDataInstance;
	}

	public virtual void AddDailyChallenge(DailyChallenge dailyChallenge)
	{
		metaDataInstance.AddDailyChallenge(dailyChallenge);
	}

	public virtual void LinkDailyChallengeTasksWithDailyChallenges()
	{
		var dailyChallengeTasks = metaDataInstance.GetDailyChallengeTasks();
		var dailyChallenges 	= metaDataInstance.GetDailyChallenges();
		
		DailyChallenge dailyChallenge 		= null;
		DailyChallengeTask dailyChallengeTask 	= null;
		Hashtable hash  	  = null;
		Hashtable challengeTask = null;
		
		foreach(DictionaryEntry dd in dailyChallenges)
		{
			// The map is rebuilt into a new Hashtable instead of edited in place, because changing
			// a Hashtable while enumerating it throws InvalidOperationException. A key missing
			// from the task table maps to null.
			hash = new Hashtable();
			dailyChallenge = (DailyChallenge)dd.Value;
			challengeTask = dailyChallenge.GetTaskRecord();
			
			foreach(DictionaryEntry d in challengeTask)
			{			
				Debug.Log("linking task:"+d.Key +" with challenge: "+dailyChallenge.GetChallengeDate());
				
				dailyChallengeTask = (DailyChallengeTask)dailyChallengeTasks[d.Key];
					
				hash[d.Key] = dailyChallengeTask;
			}
				
			dailyChallenge.SetTaskRecord(hash);
			
			//Check if this challenge record is for today. If so, update the dailychallenge controller.
			//Using .Date to strip the date of time.
			var todaysDate 	= DateTime.Now.Date;
			// DateTime.Parse uses the current culture and throws FormatException on an empty or
			// unparseable date, which stops linking of the remaining challenges.
			var recordDate	= DateTime.Parse(dailyChallenge.GetChallengeDate()).Date;
				
			// Both dates are cut to midnight, so only the calendar day counts: a record for
			// tomorrow gives 1 and is skipped. Every record dated today is passed to
			// SetDailyChallenge, in enumeration order.
			var result = DateTime.Compare(recordDate,todaysDate);
				
			if(result == 0)
			{
				Debug.Log("Setting today's dailychallenge in dailyChallenge controller : "+dailyChallenge.GetChallengeDate());
				DailyChallengeController.GetDailyChallengeController().SetDailyChallenge(dailyChallenge);
			}
		}
	}

	public virtual Boolean isDailyChallengeAvailableForDate(String date)
	{
		Debug.Log("DATE FOR DAILY CHALLENGE KEY....  "+date);
		// This is an exact key match with no parsing, so the date must be in the same text form as
		// the stored keys.
		return metaDataInstance.GetDailyChallenges().Contains(date);
	}
}
