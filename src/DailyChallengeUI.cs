/*
 * Fills the daily challenge window, task popups and reward window from the controller's current
 * challenge. ShowDailyChallengeWindow sets task rows, reward icons and the progress bar, and
 * Update shows a countdown to midnight while the window is active. Hiding the window with a done
 * but unclaimed challenge asks the controller to pay out; ShowChallengeReward parses a
 * colon-separated reward string into icons and labels, and CloseDailyReward reuses that string and
 * FBPostType for an optional Facebook post. PopUpTask and HidePopupTasks grow and shrink the
 * per-task popups.
 */
using UnityEngine;
using System;
using System.Collections;

public class DailyChallengeUI : MonoBehaviour {

	public GameObject[] popups = new GameObject[3];
	
	public GameObject [] taskImages = new GameObject[20];
	
	public UILabel[] taskNames = new UILabel[3];
	public UILabel[] taskDescriptions = new UILabel[3];	
	public UILabel[] taskAmounts = new UILabel[3];
	
	public UISprite[] tickMarks = new UISprite[3];
	public UISprite[] rewardImages = new UISprite[9];
	
	public UILabel[] rewardAmount = new UILabel[2];
	
	public UILabel timeLeft, progressLabel;
	
	private int tasksDone;
	public UISlider progressBar;
	
	public UILabel[] rewardMsg = new UILabel[2];
	
	public UILabel ampersandLbl;
	public GameObject coinImage, xpImage;
	
	public UISprite prizeBg;
	public UISprite[] prizeRewardImages = new UISprite[10];
	
	public UICheckbox chkBox;
	public UILabel btnText;
	
	public UIPanel dailyChallengeWindow;
	public UIPanel dailyRewardWindow;

	/// <summary>
	/// Fetched from the controller on first use and kept, so a challenge set on the controller
	/// later is not seen here.
	/// </summary>
	private DailyChallenge dailyChallenge;
	
	/// <summary>
	/// Holds "t" for one reward or "t1:t2" for two, matched against reward type constants in
	/// CloseDailyReward.
	/// </summary>
	private String FBPostType;
	private String rewardString;
	
	public void Start () {
		NotificationCenter.DefaultCenter().AddObserver(this, "ShowDailyChallengeWindow");
		NotificationCenter.DefaultCenter().AddObserver(this, "HideDailyChallengeWindow");
		NotificationCenter.DefaultCenter().AddObserver(this, "PopUpTask");
		NotificationCenter.DefaultCenter().AddObserver(this, "HidePopupTasks");
		NotificationCenter.DefaultCenter().AddObserver(this, "ShowChallengeReward");
	}
	
	public void Update () {
		if(dailyChallengeWindow.gameObject.activeSelf){
			DateTime timeNow = Utility.GetTime();
			// Counts down to the next local midnight from Utility.GetTime, e.g. 21:15:30 shows
			// "2:44:30"; fields are not zero-padded.
			DateTime nextDay = new DateTime(timeNow.Year, timeNow.Month, timeNow.Day).AddDays(1);
			TimeSpan timeDiff = nextDay.Subtract(timeNow);
			timeLeft.text = timeDiff.Hours + ":" + timeDiff.Minutes + ":" + timeDiff.Seconds;
		}
	}
	
	public void ShowDailyChallengeWindow(){
		DailyChallengeUI dailyChallengeUI = this;
		// SetTaskUI must run before SetProgressBarUI because it recounts tasksDone.
		dailyChallengeUI.SetTaskUI();
		dailyChallengeUI.SetRewardUI();
		dailyChallengeUI.SetProgressBarUI();
		dailyChallengeWindow.gameObject.SetActive(true);
	}

	private void SetRewardUI(){
		if(null == dailyChallenge)
			dailyChallenge = DailyChallengeController.GetDailyChallengeController().GetDailyChallenge();
		
		for(int i = 0; i < rewardImages.Length; i ++){
			rewardImages[i].gameObject.SetActive(false);
		}
		
		for(int i = 0; i < rewardAmount.Length; i ++){
			rewardAmount[i].gameObject.SetActive(false);
		}
		
		// Reward i of type t lights slot 5*i+t, so the first reward uses slots 0 to 4 and the
		// second 5 to 8; a second reward of type 4 would be slot 9 and is skipped. Type 4 also
		// hides the amount label.
		for(int i = 0; i < dailyChallenge.GetNoOfRewards(); i ++){
			int rewardType = (int)double.Parse(dailyChallenge.GetRewardImagePath(i+1));
			
			if(rewardType >= 0 && rewardType <= 4 && (5*i+rewardType) < 9) 
				rewardImages[5*i+rewardType].gameObject.SetActive(true);
			
			if(rewardType != 4)
			{
				rewardAmount[i].text = dailyChallenge.GetRewardAmount(i+1)+"";
				rewardAmount[i].gameObject.SetActive(true);
			}
			else
				rewardAmount[i].gameObject.SetActive(false);
		}
	}
	
	private void SetTaskUI(){
		if(null == dailyChallenge)
			dailyChallenge = DailyChallengeController.GetDailyChallengeController().GetDailyChallenge();
		
		if(dailyChallenge.IsChallengeCompleted() == 1)
			btnText.text = "claim";
		else
			btnText.text = "ok";
			
		for(int i = 0; i < taskImages.Length; i ++){
			taskImages[i].SetActive(false);
		}
		
		tasksDone = 0;
		
		int index = 0;
		foreach(DictionaryEntry taskRecord in dailyChallenge.GetTaskRecord()){
			DailyChallengeTask dailyChallengeTask = taskRecord.Value as DailyChallengeTask;
			taskNames[index].text =dailyChallengeTask.GetTaskName();
			taskDescriptions[index].text=dailyChallengeTask.GetTaskDescription();
			
			if(1 < dailyChallengeTask.GetItemQuantity())
				taskAmounts[index].text="x"+dailyChallengeTask.GetItemQuantity();
			else 
				taskAmounts[index].text=string.Empty;
			
			if(1 == dailyChallengeTask.IsTaskCompleted()){
				tickMarks[index].gameObject.SetActive(true);
				tasksDone ++;
			}
			else
				tickMarks[index].gameObject.SetActive(false);
			
			// The task image path is parsed as a number choosing one of taskImages, placed at x
			// 190 and y 100, -14 or -130 for rows 0 to 2; the label arrays hold three rows.
			int taskType = (int)double.Parse(dailyChallengeTask.GetTaskImagePath());
			
			if(taskType >= 0 && taskType < taskImages.Length){
				taskImages[taskType].SetActive(true);
				taskImages[taskType].transform.localPosition = new Vector3(190, taskImages[taskType].transform.localPosition.y, taskImages[taskType].transform.localPosition.z);
				if(index == 0){
					taskImages[taskType].transform.localPosition = new Vector3(190, 100, taskImages[taskType].transform.localPosition.z);
				}else if(index == 1){
					taskImages[taskType].transform.localPosition = new Vector3(190, -14, taskImages[taskType].transform.localPosition.z);
				}else if(index == 2){
					taskImages[taskType].transform.localPosition = new Vector3(190, -130, taskImages[taskType].transform.localPosition.z);
				}
			}
			index++;

		}
	}
	
	private void SetProgressBarUI(){
		// Progress moves in fixed thirds; any other count, including more than three, shows 0.
		if(1 == tasksDone){
			progressBar.sliderValue = 0.33f;
			progressLabel.text =  "33 % Done";
		}
		else if(2 == tasksDone){
			progressBar.sliderValue = 0.66f;
			progressLabel.text = "66 % Done";
		}
		else if(3 == tasksDone){
			progressBar.sliderValue = 1f;
			progressLabel.text = "100 % Done";
		}
		else{
			progressBar.sliderValue = 0;
			progressLabel.text = "0 % Done";
		}
	}
	private void HideDailyChallengeWindow(){
		if(null == dailyChallenge)
			dailyChallenge = DailyChallengeController.GetDailyChallengeController().GetDailyChallenge();
		
		NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
		// The payout request goes out only for a done but unclaimed challenge, after popups are
		// closed.
		if(dailyChallenge.IsChallengeCompleted() == 1){
			NotificationCenter.DefaultCenter().PostNotification(this, "RewardUserAgainstCurrentDailyChallenge");
			NotificationCenter.DefaultCenter().PostNotification(this, "UpdateParticles");
		}
	}
	
	/// <summary>
	/// Expects "count:type:item:amount", plus ":type:item:amount" for a second reward and
	/// "item,name" in place of item for a prize. Uses the cached dailyChallenge, so a Set*UI method
	/// or HideDailyChallengeWindow must have run first.
	/// </summary>
	public void ShowChallengeReward(Notification notification){
		
		HUDScript.isAnyWindowOpen = true;
		GameStateController.isGameRunning = false;
		dailyChallenge.SetChallengeCompleted(2);
		
		NotificationCenter.DefaultCenter().PostNotification(this, "DailyChallengeClaimedEvent");
		
		FBPostType = string.Empty;
		
		rewardString = notification.data as string;
		string[] rewards = (rewardString as string).Split(':');
		int type = (int)double.Parse(rewards[1]);
		if(type != Constants.CHALLENGE_REWARD_TYPE_PRIZE)
		{
		// A single reward is centred at x 0 with its amount taken from index 3.
		if(double.Parse(rewards[0]) == 1){
			FBPostType = type+string.Empty;
			
			if(type ==Constants.CHALLENGE_REWARD_TYPE_XP){
				xpImage.transform.localPosition = new Vector3(0, -60, -1);
				xpImage.SetActive(true);
			}
			else{
				coinImage.transform.localPosition = new Vector3(0, -60, -1);
				coinImage.SetActive(true);
			}
		
			rewardMsg[0].gameObject.SetActive(true);
			rewardMsg[0].transform.localPosition = new Vector3(50, -55.83f, 0);
			rewardMsg[0].text = rewards[3];
		}else{
			// Reward i reads its type at 3*i+1 and amount at 3*i+3, e.g. "2:t1:i1:50:t2:i2:100"
			// puts 50 left and 100 right with the ampersand between. FBPostType takes the previous
			// type before each reassignment, so it ends as "t1:t2".
			for(int i =0; i < double.Parse(rewards[0]); i++){
				FBPostType = type+string.Empty;
				type = (int)double.Parse(rewards[3*i+1]);
				
				if(i >= 1){
					ampersandLbl.gameObject.SetActive(true);
					FBPostType = FBPostType + ":" + type;
				}
				if(type == Constants.CHALLENGE_REWARD_TYPE_XP){
					xpImage.SetActive(true);
					if(i==0)
						xpImage.transform.localPosition = new Vector3(-142.7f, -60, -1);
					else
						xpImage.transform.localPosition = new Vector3(133, -60, -1);
				}
				else {
					coinImage.SetActive(true);
					if(i==0)
						coinImage.transform.localPosition = new Vector3(-142.7f, -60, -1);
					else
						coinImage.transform.localPosition = new Vector3(133, -60, -1);
				}
				rewardMsg[i].gameObject.SetActive(true);
				
				rewardMsg[i].text = rewards[3*i+3];
			}
		}
		}
		else
		{
			FBPostType = type + string.Empty;
			string[] prizeRewards = rewards[2].Split(',');

			rewardMsg[0].gameObject.SetActive(true);
			rewardMsg[0].text = prizeRewards[1];
			prizeBg.gameObject.SetActive(true);
			// Prize items 101 to 110 map to prizeRewardImages 0 to 9.
			prizeRewardImages[(int)(double.Parse(prizeRewards[0])-101)].gameObject.SetActive(true);
		}
		
		dailyRewardWindow.gameObject.SetActive(true);
	}
	
	public void CloseDailyReward(){
		NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
		
		// Coins granted by RewardUser wait in prizeRedeemCoinReward until this notification.
		if(GameStateController.prizeRedeemCoinReward > 0)
			NotificationCenter.DefaultCenter().PostNotification(this, "PrizeRedeemCoinReward");
		
		if(chkBox.isChecked){
			string msg = null;
			string postUrl = null;
			string[] rewards = rewardString.Split(':');
			string type = FBPostType;
			
			// FBPostType picks message and link; the combined cases put coins first, so "xp:coin"
			// reads the coin amount from index 6.
			if(type == (Constants.CHALLENGE_REWARD_TYPE_PRIZE+string.Empty)){
				msg = StringConstants.DAILY_CHALLENGE_MSG + rewards[2].Split(',')[1] + StringConstants.DAILY_CHALLENGE_CTA;
				postUrl = Constants.FACEBOOK_PRIZE_DAILY_REWARD_URL;
			}
			else if(type == (Constants.CHALLENGE_REWARD_TYPE_COIN+string.Empty)){
				msg = StringConstants.DAILY_CHALLENGE_MSG + rewards[3] + StringConstants.COINS +StringConstants.DAILY_CHALLENGE_CTA;
				postUrl = Constants.FACEBOOK_COIN_DAILY_REWAD_URL;
			}
			else if(type == (Constants.CHALLENGE_REWARD_TYPE_XP+string.Empty)){
				msg = StringConstants.DAILY_CHALLENGE_MSG + rewards[3]+ StringConstants.XP + StringConstants.DAILY_CHALLENGE_CTA;
				postUrl = Constants.FACEBOOK_XP_DAILY_REWAD_URL;
			}
			else if(type == (Constants.CHALLENGE_REWARD_TYPE_COIN+":"+Constants.CHALLENGE_REWARD_TYPE_XP)){
				
				msg = StringConstants.DAILY_CHALLENGE_MSG + rewards[3] + StringConstants.COINS+ " and " +rewards[6]+ StringConstants.XP + StringConstants.DAILY_CHALLENGE_CTA;
				postUrl = Constants.FACEBOOK_COIN_XP_DAILY_REWAD_URL;
			}
			else if(type == (Constants.CHALLENGE_REWARD_TYPE_XP+":"+Constants.CHALLENGE_REWARD_TYPE_COIN)){
				msg = StringConstants.DAILY_CHALLENGE_MSG + rewards[6]+ StringConstants.COINS+ " and " +rewards[3] + StringConstants.XP + StringConstants.DAILY_CHALLENGE_CTA;
				postUrl = Constants.FACEBOOK_COIN_XP_DAILY_REWAD_URL;
			}
			FacebookWallPost post = new FacebookWallPost(msg, StringConstants.DAILY_CHALLENGE_CAPTION, postUrl);
			if(post != null)
				FacebookHandler.PostMessageWithExtras(post.GetMsg(), post.GetImgLink(), post.GetCaption());
		}
	}
	
	private void PopUpTask()
	{
		// Finished tasks minus one selects the popup, e.g. two finished tasks grow popups[1]; all
		// popups shrink again five seconds later.
		int tasksCompleted = DailyChallengeController.GetDailyChallengeController().TotalTaskCompletedInCurrentDailyChallenge();
		tasksCompleted -= 1;
		iTween.ScaleTo(popups[tasksCompleted], iTween.Hash("x",445, "y", 123, "time", 1));
		Invoke("HidePopupTasks",5);
	}
	public void HidePopupTasks()
	{
		for(int i = 0; i < popups.Length; i++)
		iTween.ScaleTo(popups[i], iTween.Hash("x",0.0001f, "y", 0.0001f, "time", 1));
	}
	
}
