/*
 * Holds one day's challenge: its date, description, completion flag, up to two rewards and a map
 * of its tasks, with virtual get/set pairs over public fields. The second reward's amount and
 * image path are read through GetRewardAmount and GetRewardImagePath with an argument of 2.
 * MetaDataController.LinkDailyChallengeTasksWithDailyChallenges replaces taskRecord with a map
 * from the same keys to DailyChallengeTask objects. It also parses challengeDate to find today's
 * challenge.
 */
using UnityEngine;
using System.Collections;
using System;

/**
 * A daily challenge Record is a record for a specific day listed under the "dailychallenge" table.
 * For this day there may be one or more tasks that can be completed, so we have a list of taskRecords.  
 */
 
[System.Serializable]
public class DailyChallenge
{
	/// <summary>
	/// Linking parses this with DateTime.Parse, so it must be text the current culture can parse;
	/// the default constructor's String.Empty would make that parse throw FormatException.
	/// </summary>
	public 	 String challengeDate;
	public 	 String challengeDescription;
	public   int	 isChallengeCompleted;
	public   int   rewardType;
	public	 int	 rewardAmount;
	public   String  rewardImagePath;
	public   int   rewardItem;
	/// <summary>
	/// After linking, each value is the DailyChallengeTask stored under the same key in the
	/// metadata task table, or null when no task has that key.
	/// </summary>
	public   Hashtable  taskRecord; 
	public   int   noOfRewards;
	public   int   rewardType2;
	public	 int	 rewardAmount2;
	public   String  rewardImagePath2;
	public   int   rewardItem2;
	
	public DailyChallenge() 
	{
		// rewardImagePath and rewardItem are not set here, so they stay null and 0, while the
		// second-reward fields and noOfRewards get -1 or String.Empty.
		challengeDate = String.Empty;
		challengeDescription = String.Empty;
		isChallengeCompleted = 0;
		rewardType = -1;
		rewardAmount = -1; 
		taskRecord = new Hashtable();
		noOfRewards = -1;
		rewardType2 = -1;
		rewardAmount2 = -1;
		rewardImagePath2=String.Empty;
		rewardItem2=-1;
	}

	/// <summary>
	/// Argument order differs from field order: rewardItem comes before rewardAmount, and
	/// noOfRewards is last. The task map is stored by reference, so later changes to the caller's
	/// Hashtable show through here.
	/// </summary>
	public DailyChallenge(String challengeDate, String challengeDescription, int isChallengeCompleted, int rewardType, int rewardItem, int rewardAmount, String rewardImagePath, Hashtable taskRecord, int rewardType2, int rewardItem2, int rewardAmount2, 
						  String rewardImagePath2, int noOfRewards) 
	{
		this.challengeDate = challengeDate;
		this.challengeDescription = challengeDescription;
		this.isChallengeCompleted = isChallengeCompleted;
		this.rewardType = rewardType;
		this.rewardItem = rewardItem;
		this.rewardAmount = rewardAmount;
		this.rewardImagePath = rewardImagePath;
		this.taskRecord = taskRecord;
		this.rewardType2 = rewardType2;
		this.rewardItem2 = rewardItem2;
		this.rewardAmount2 = rewardAmount2;
		this.rewardImagePath2 = rewardImagePath2;
		this.noOfRewards = noOfRewards;
	}
	
	public virtual void SetRewardType2(int rewardType)
	{
		this.rewardType2 = rewardType;
	}
	
	public virtual int  GetRewardType2()
	{
		return rewardType2;
	}
	
	public virtual void SetRewardAmount2(int rewardAmount)
	{
		this.rewardAmount2 = rewardAmount;
	}
	
	public virtual void SetRewardItem2(int rewardItem)
	{
		this.rewardItem2 = rewardItem;
	}
	
	public virtual int  GetRewardItem2()
	{
		return rewardItem2;
	}
	
	public virtual void SetNoOfRewards(int noOfRewards)
	{
		this.noOfRewards = noOfRewards;
	}
	
	public virtual int  GetNoOfRewards()
	{
		return noOfRewards;
	}
	
	public virtual void SetRewardImagePath2(String rewardImagePath)
	{
		this.rewardImagePath2 = rewardImagePath;
	}
	
	
	public virtual void SetChallengeDate(String challengeDate)
	{
		this.challengeDate = challengeDate;
	}
	
	public virtual String  GetChallengeDate()
	{
		return challengeDate;
	}
	
	public virtual void SetChallengeDescription(String challengeDescription)
	{
		this.challengeDescription = challengeDescription;
	}
	
	public virtual String  GetChallengeDescription()
	{
		return challengeDescription;
	}
	
	public virtual void SetChallengeCompleted(int isChallengeCompleted)
	{
		this.isChallengeCompleted = isChallengeCompleted;
	}

	public virtual int  IsChallengeCompleted()
	{
		return isChallengeCompleted;
	}

	public virtual void SetRewardType(int rewardType)
	{
		this.rewardType = rewardType;
	}
	
	public virtual int  GetRewardType()
	{
		return rewardType;
	}

	public virtual void SetRewardItem(int rewardItem)
	{
		this.rewardItem = rewardItem;
	}
	
	public virtual int  GetRewardItem()
	{
		return rewardItem;
	}
	
	public virtual void SetRewardImagePath(String rewardImagePath)
	{
		this.rewardImagePath = rewardImagePath;
	}
	
	public virtual String  GetRewardImagePath(int rewardNumber)
	{
		// Only 2 selects the second reward; any other number, such as 1, 0 or 3, returns the first
		// image path.
		return rewardNumber==2?rewardImagePath2:rewardImagePath;
	}
	
	public virtual void SetRewardAmount(int rewardAmount)
	{
		this.rewardAmount = rewardAmount;
	}
	
	public virtual int  GetRewardAmount(int challengeNumber)
	{
		// Uses the same selection as GetRewardImagePath: 2 returns rewardAmount2 and every other
		// value returns rewardAmount.
		return challengeNumber==2 ?  rewardAmount2:rewardAmount;
	}

	public virtual void SetTaskRecord(Hashtable taskRecord)
	{
		this.taskRecord = taskRecord;
	}
	
	public virtual Hashtable  GetTaskRecord()
	{
		return taskRecord;
	}
	

}
