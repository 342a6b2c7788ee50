/*
 * Holds the current daily challenge, advances its tasks as gameplay reports collected items, and
 * pays out its rewards. UpdateDailyChallengeStatus credits matching tasks, marks them and then the
 * challenge as done, and posts the notifications that drive task popups and completion events. On
 * the reward notification, RewardUserAgainstCurrentDailyChallenge grants one or two rewards
 * through RewardUser and posts a colon-separated reward string. SetDailyChallenge must run before
 * the status, reward and count methods, which read the challenge without a null check.
 */
using UnityEngine;
using System;
using System.Collections;

public class DailyChallengeController : MonoBehaviour {
	
	public static DailyChallengeController dailyChallengeController;
	
	private DailyChallenge dailyChallenge;
	private bool isChallengeAvailable;
	
	public void Start(){
		// Start runs on a later frame than the AddComponent call that creates this component, so
		// the reward notification is not observed until then.
		NotificationCenter.DefaultCenter().AddObserver(this, "RewardUserAgainstCurrentDailyChallenge");
	}
	
	/// <summary>
	/// Creates a GameObject carrying this component on the first call and returns that same
	/// instance afterwards; the static field is assigned only here.
	/// </summary>
	public static DailyChallengeController GetDailyChallengeController() {
		if(dailyChallengeController == null) {
			if(Constants.DEBUG) Debug.Log ("Creating first instance of Daily Challenge Controller");
			
			GameObject go = new GameObject("Daily Challenge Controller");
			dailyChallengeController = go.AddComponent(typeof(DailyChallengeController)) as DailyChallengeController;
		}
		return dailyChallengeController;
	}
	
	public void SetDailyChallenge(DailyChallenge dailyChallenge) {
		this.dailyChallenge = dailyChallenge;
		// Storing a challenge also marks it available, which is what lets
		// UpdateDailyChallengeStatus act on it.
		SetChallengeAvailable(true);
	}
	
	public DailyChallenge GetDailyChallenge(){
		return dailyChallenge;
	}
	
	public bool IsChallengeAvailable(){
		return isChallengeAvailable;
	}

	public void SetChallengeAvailable(bool isChallengeAvailable){
		this.isChallengeAvailable = isChallengeAvailable;
	}

	/// <summary>
	/// Adds itemQuantity to each unfinished task whose task type and item both match, e.g. a task
	/// needing 10 with 7 collected reaches 10 after a report of 3 and is set to 1.
	/// </summary>
	public void UpdateDailyChallengeStatus(int taskType, int itemType, int itemQuantity){
		Debug.Log("in UpdateDailyChallengeStatus === " + taskType + " = " + itemType + " = " + itemQuantity);
		
		bool doUserNeedToBeNotifiedAboutChanlgeCompletion = false;
		if(!isChallengeAvailable){
			return;
		}
		// Completed state 1 means done but unclaimed; 2 means claimed. Either stops updates here.
		if(dailyChallenge.IsChallengeCompleted() != 0){
			Debug.Log("Daily Challenge Completed!!!");
			return;
		}
		else{
			Debug.Log("Updating status of daily challenge");
			Hashtable taskRecords = dailyChallenge.GetTaskRecord();
			DailyChallengeTask dailyChallengeTask = null;
			int taskCompletionCount = 0;
			// Every entry is copied into this table and stored back with SetTaskRecord, so the
			// challenge ends up holding the rebuilt table, not the one being enumerated.
			Hashtable updatedTaskRecords = new Hashtable();
			
			//update the tasks for that item
			foreach(DictionaryEntry taskRecord in taskRecords){
				Debug.Log("Checking task : "+taskRecord.Key);
				updatedTaskRecords[taskRecord.Key] = taskRecord.Value;
				dailyChallengeTask = updatedTaskRecords[taskRecord.Key] as DailyChallengeTask;
				if(taskType == dailyChallengeTask.GetTaskType()){
					Debug.Log("taskType Matched for task :"+taskRecord.Key+ " type: "+taskType+"is task completed :"+dailyChallengeTask.IsTaskCompleted());
					if(dailyChallengeTask.IsTaskCompleted() == 0 &&
						dailyChallengeTask.GetTaskItem() == itemType){
						dailyChallengeTask.IncrementCollectedQuantity(itemQuantity);
						if(dailyChallengeTask.GetCollectedQuantity() >= dailyChallengeTask.GetItemQuantity()){
							dailyChallengeTask.SetTaskCompleted(1);
							Debug.Log("marking task: "+taskRecord.Key+ " as complete. Task compltion count: "+taskCompletionCount);
							doUserNeedToBeNotifiedAboutChanlgeCompletion = true;
						}
						else{
							Debug.Log("task: "+dailyChallengeTask.GetTaskId()+" status " + dailyChallengeTask.GetCollectedQuantity() + " / "+dailyChallengeTask.GetItemQuantity());
						}
					}
					updatedTaskRecords[taskRecord.Key] = dailyChallengeTask;
				}
				// Counted for every task in state 1, matching or not, so the total covers all
				// finished tasks.
				if(dailyChallengeTask.IsTaskCompleted() == 1){
					taskCompletionCount ++;
				}
			}
			dailyChallenge.SetTaskRecord(updatedTaskRecords);
			if(doUserNeedToBeNotifiedAboutChanlgeCompletion){
				doUserNeedToBeNotifiedAboutChanlgeCompletion = false;
				// HidePopupTasks goes out before PopUpTask so older popups shrink while the newest
				// finished task's popup grows.
				NotificationCenter.DefaultCenter().PostNotification(this, "HidePopupTasks");
				NotificationCenter.DefaultCenter().PostNotification(this, "PopUpTask");
			}
			
			Debug.Log("taskCompletionCount: "+taskCompletionCount);
			// An empty task table gives 0 == 0, so it is marked done at once. After the move from
			// 0 to 1 here, later calls stop at the completed check above.
			if(taskCompletionCount == updatedTaskRecords.Count){
				if(dailyChallenge.IsChallengeCompleted() == 0){
					dailyChallenge.SetChallengeCompleted(1);
					NotificationCenter.DefaultCenter().PostNotification(this, "UpdateParticles");
				}
				NotificationCenter.DefaultCenter().PostNotification(this, "DailyChallengeCompleteEvent");
				return;
			}
		}
	}

	/// <summary>
	/// The first reward becomes "count:type:item:amount", or "count:type:item,name:amount" when a
	/// prize was found; a second reward appends ":type:item:amount". A non-positive amount returns
	/// before anything is granted or posted.
	/// </summary>
	public void RewardUserAgainstCurrentDailyChallenge(){
		int rewardType = dailyChallenge.GetRewardType();
		int rewardItemType = dailyChallenge.GetRewardItem();
		int rewardAmount = dailyChallenge.GetRewardAmount(1);
		
		if(rewardAmount <= 0){
			Debug.Log("Daily Challenge: "+dailyChallenge.GetChallengeDate()+" reward amount: "+rewardAmount+" return!");
			return;
		}
		
		String rewardMsg = RewardUser(rewardType, rewardItemType, rewardAmount);
		
		String rewardString = null;
		if(rewardType == Constants.CHALLENGE_REWARD_TYPE_PRIZE && rewardMsg != string.Empty)
			rewardString = dailyChallenge.GetNoOfRewards()+":"+rewardType+":"+rewardItemType+","+rewardMsg+":"+rewardAmount;
		else 
			rewardString = dailyChallenge.GetNoOfRewards()+":"+rewardType+":"+rewardItemType+":"+rewardAmount;

		// rewardType then holds the second reward's type, which the check below uses.
		if((rewardType != Constants.CHALLENGE_REWARD_TYPE_PRIZE) && (rewardType != Constants.CHALLENGE_REWARD_TYPE_KIIP_MOMENT)
			&& dailyChallenge.GetNoOfRewards() >= 2
			){
			rewardType = dailyChallenge.GetRewardType2();

			rewardItemType = dailyChallenge.GetRewardItem2();
			rewardAmount = dailyChallenge.GetRewardAmount(2);
			if(rewardAmount <= 0){
				Debug.Log("Daily Challenge: "+dailyChallenge.GetChallengeDate()+" reward amount: "+rewardAmount+" return!");
				return;
			}
			rewardString = rewardString + ":"+rewardType+":"+rewardItemType+":"+rewardAmount;
			RewardUser(rewardType, rewardItemType, rewardAmount);
		}
		// Moment rewards skip the reward window and are marked claimed (2) right here.
		if (rewardType != Constants.CHALLENGE_REWARD_TYPE_KIIP_MOMENT)
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowDailyChallengeReward", rewardString);
		else{
			dailyChallenge.SetChallengeCompleted(2);
			NotificationCenter.DefaultCenter().PostNotification(this, "DailyChallengeClaimedEvent");
		}
	}
	/// <summary>
	/// Coins accumulate in the static prizeRedeemCoinReward after a negative balance is treated as
	/// 0, e.g. -5 plus 50 gives 50. Prizes apply only to item types 101 to 110 and return the prize
	/// name; every other outcome returns an empty string.
	/// </summary>
	public String RewardUser(int rewardType, int rewardItemType, int rewardAmount){
		GameStateController gameStateController = GameStateController.GetGameStateController();
		if (rewardType == Constants.CHALLENGE_REWARD_TYPE_COIN){
			GameStateController.prizeRedeemCoinReward = Math.Max(GameStateController.prizeRedeemCoinReward, 0) + rewardAmount;
		}
		if (rewardType == Constants.CHALLENGE_REWARD_TYPE_XP){
			gameStateController.IncrementXp(rewardAmount);
		}
		if((rewardType == Constants.CHALLENGE_REWARD_TYPE_PRIZE)
			 && rewardItemType >= 101 && rewardItemType <= 110){
			// The lookup key joins the item type and the key with the lowest held count, e.g. item
			// 103 and key 2 give "103,2".
			int prizeKey = gameStateController.GetPrizeItemKeyWithMinimumCount(rewardItemType);
			string prizeItemKey = rewardItemType+","+prizeKey;
			PrizeItem prizeItem = MetaDataController.GetMetaDataController().GetPrizeItem(prizeItemKey);
			if(prizeItem != null){
				gameStateController.AddPrize(prizeItem);
				return prizeItem.GetName();
			}
		}
		if (rewardType == Constants.CHALLENGE_REWARD_TYPE_KIIP_MOMENT) {
			Kiip.saveMoment("Daily Challenge Moment");			
		}		
		return string.Empty;
	}
	
	
	/// <summary>
	/// Only state 1 counts, and the UI uses this total minus one as a popup index.
	/// </summary>
	public int TotalTaskCompletedInCurrentDailyChallenge(){
		Hashtable taskRecord = dailyChallenge.GetTaskRecord();
		DailyChallengeTask dailyChallengeTask = null;
		int taskCompletionCount = 0;
		foreach(DictionaryEntry dailyTask in taskRecord){
			dailyChallengeTask = dailyTask.Value as DailyChallengeTask;
			if(dailyChallengeTask.IsTaskCompleted() == 1){
				taskCompletionCount ++;
			}
		}
		return taskCompletionCount;
	}
	
	public bool IsChallengeClaimed(){
		if(dailyChallenge.IsChallengeCompleted() == 2)
			return true;
		else 
			return false;
	}
}
