/*
 * Runs the level-up popup for a special-coin reward and settles that reward when the popup closes.
 * Start subscribes to the ShowLevelUp and HideLevelUp notifications. ShowLevelUp pauses the game,
 * swaps the HUD for the panel, shows the sprite and label for the coin named in the notification
 * data, and stores that coin under SHOW_LEVEL_UP in PlayerPrefs. HideLevelUp resumes play, posts
 * the reward chosen by currentCoin, optionally posts to Facebook, and clears the stored value. On
 * the Amazon package, XP goes to a leaderboard on show and activateGameCircle is posted on hide.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

[System.Serializable]
public class Levelup : MonoBehaviour
{
    /// <summary>
    /// Fetched in Start and then used for XP and user stats, so both notification handlers depend
    /// on Start having run first.
    /// </summary>
    private GameStateController gameState;
    public UILabel coinLbl;
    public UISprite[] coinSprites;
    public UICheckbox postFB;
    public UIPanel levelUpPaenl;
    public UIPanel HUD;
    /// <summary>
    /// Index of the coin being shown: 0 wall, 1 shower, 2 giant (RED_COIN), 3 silver, 4 bank limit.
    /// HideLevelUp posts a reward only for 0 to 3.
    /// </summary>
    public int currentCoin;

    public Levelup()
    {
        coinSprites = new UISprite[4];
    }

	public virtual void  Start ()
	{
		gameState = GameStateController.GetGameStateController ();
		// LevelupEvents posts HideLevelUp when its object is clicked.
		NotificationCenter.DefaultCenter().AddObserver(this, "ShowLevelUp");
		NotificationCenter.DefaultCenter().AddObserver(this, "HideLevelUp");
	}
    public virtual void showTapjoyFullScreenAd()
    {
       
    }
    public virtual void updateLeaderboard(int userCurrentXp)
    {
        // Nothing is submitted unless the GameCircle service reports ready.
        if (AGSClient.IsServiceReady())
        {
            // Removing each handler before adding it keeps a single subscription, however many
            // level-ups occur, so each result is logged only once.
            AGSLeaderboardsClient.SubmitScoreSucceededEvent -= submitScoreSucceeded;
            AGSLeaderboardsClient.SubmitScoreFailedEvent -= submitScoreFailed;
            AGSLeaderboardsClient.SubmitScoreSucceededEvent += submitScoreSucceeded;
            AGSLeaderboardsClient.SubmitScoreFailedEvent += submitScoreFailed;
            // The player's XP is submitted as the score on the named leaderboard.
            AGSLeaderboardsClient.SubmitScore("DonutDozerMaxDonuts", userCurrentXp, 0);

        }
      

    }

    public virtual void submitScoreSucceeded(string leaderboardId)
    {

        UnityEngine.Debug.Log("Game Circle Loader---- submitScoreSucceeded---id---" + leaderboardId);
    }


    public virtual void submitScoreFailed(string leaderboardId, string error)
    {
        UnityEngine.Debug.Log("Game Circle Loader---- submitScoreFailed---id---" + leaderboardId + "  Error Msg : " + error);

    }

    public virtual bool isAmazonPlateform()
    { 
       

        // The build counts as Amazon when the configured package name equals the Amazon package
        // name.
        return Constants.ANDROID_PACKAGE_NAME == Constants.AMAZON_PACKAGE_NAME;
    }

    public virtual void ShowLevelUp(Notification notification)
	{
		// Other popups are closed first so the level-up panel is the only window showing.
		NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
        if (isAmazonPlateform())
        {
            int userCurrentXp = gameState.GetXp();
            updateLeaderboard(userCurrentXp);
		}
        GameStateController.isGameRunning = false;
		HUDScript.isAnyWindowOpen = true;
		HUD.gameObject.SetActive(false);
        levelUpPaenl.gameObject.SetActive(true);
		// The data may be any object; non-strings go through Convert.ToString so the comparisons
		// below compare text.
		var type = (notification.data is string) ? (string)notification.data : Convert.ToString(notification.data);
		// Records the pending coin type; HideLevelUp later resets this entry to an empty string.
		PlayerPrefs.SetString(Constants.SHOW_LEVEL_UP, type);
		// Set all coin sprites to false
		for (var i = 0; i < coinSprites.Length; i++)
            coinSprites[i].enabled = false;
        if (type == Constants.WALL_COIN)
        {
                coinSprites[0].enabled = true;
                coinSprites[0].depth = 100;
                currentCoin = 0;
                coinLbl.text = "WALL DONUT";
        }
        else if (type == Constants.SHOWER_COIN)
        {
                coinSprites[1].enabled = true;
                coinSprites[1].depth = 100;
                currentCoin = 1;
                coinLbl.text = "SHOWER DONUT";
        }
        else if (type == Constants.RED_COIN)
        {
                coinSprites[2].enabled = true;
                coinSprites[2].depth = 100;
                currentCoin = 2;
                coinLbl.text = "GIANT DONUT";
        }
        else if (type == Constants.SILVER_COIN)
        {
                coinSprites[3].enabled = true;
                coinSprites[3].depth = 100;
                currentCoin = 3;
                coinLbl.text = "SILVER DONUT";
        }
        else if (type == Constants.LUCKY_COIN)
        {
                // A lucky coin becomes one of the four concrete coins, and the stored entry is
                // overwritten with that coin's constant so it matches what is shown; any result
                // other than 0, 1 or 2 falls to silver.
                var coinNo = Utility.GenerateRandomNumber(0, 3);
                if(coinNo == 0)
                {
                    coinSprites[0].enabled = true;
                    coinSprites[0].depth = 100;
                    currentCoin = 0;
                    coinLbl.text = "WALL DONUT";
                    PlayerPrefs.SetString(Constants.SHOW_LEVEL_UP, Constants.WALL_COIN);
                }
                else if(coinNo == 1)
                {
                    coinSprites[1].enabled = true;
                    coinSprites[1].depth = 100;
                    currentCoin = 1;
                    coinLbl.text = "SHOWER DONUT";
                    PlayerPrefs.SetString(Constants.SHOW_LEVEL_UP, Constants.SHOWER_COIN);
                }
                else if(coinNo == 2)
                {
                    coinSprites[2].enabled = true;
                    coinSprites[2].depth = 100;
                    currentCoin = 2;
                    coinLbl.text = "GIANT DONUT";
                    PlayerPrefs.SetString(Constants.SHOW_LEVEL_UP, Constants.RED_COIN);

                }
                else
                {
                    coinSprites[3].enabled = true;
                    coinSprites[3].depth = 100;
                    currentCoin = 3;
                    coinLbl.text = "SILVER DONUT";
                    PlayerPrefs.SetString(Constants.SHOW_LEVEL_UP, Constants.SILVER_COIN);

                }
        }
        else if (type == Constants.REGEN_LIMIT)
        {
                coinSprites[4].enabled = true;
                coinSprites[4].depth = 100;
                currentCoin = 4;
                coinLbl.text = "BANK LIMIT";
        }
        showTapjoyFullScreenAd();

	}

	public virtual void HideLevelUp()
	{
		GameStateController.isGameRunning = true;
		HUDScript.isAnyWindowOpen = false;
        // The reward follows the currentCoin index set by ShowLevelUp, so a lucky coin is paid as
        // the coin it resolved to.
        if (currentCoin == 0)
            NotificationCenter.DefaultCenter().PostNotification(this, "RewardAgainstSpecialCoin", Constants.WALL_COIN);
        else if (currentCoin == 1)
            NotificationCenter.DefaultCenter().PostNotification(this, "RewardAgainstSpecialCoin", Constants.SHOWER_COIN);
        else if (currentCoin == 2)
            NotificationCenter.DefaultCenter().PostNotification(this, "RewardAgainstSpecialCoin", Constants.RED_COIN);
        else if (currentCoin == 3)
            NotificationCenter.DefaultCenter().PostNotification(this, "RewardAgainstSpecialCoin", Constants.SILVER_COIN);

		// Builds the post from the current level, e.g. MSG_1 + level + MSG_2, with the caption
		// ending in the same level.
		if(postFB.isChecked) 
		{
			UnityEngine.Debug.Log("fb-------11");
			UserStats Obj_UserStats = gameState.GetUserStats();
			var level = Obj_UserStats.GetLevel();
			var postMsg = StringConstants.LEVEL_UP_MSG_1 + level + StringConstants.LEVEL_UP_MSG_2;
			var titleLink = StringConstants.LEVEL_UP_CAPTION + level;
			FacebookHandler.PostMessageWithExtras( postMsg, Constants.FACEBOOK_LEVEL_UP_URL, titleLink );
		}
		UnityEngine.Debug.Log("fb-------14");
		NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
		// Clearing the entry leaves no pending level-up recorded.
		PlayerPrefs.SetString(Constants.SHOW_LEVEL_UP, string.Empty);
        if (isAmazonPlateform())
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "activateGameCircle");
		}
	}

}
