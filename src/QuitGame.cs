/*
 * Handles the quit alert, shutdown and pause/resume bookkeeping. Escape opens the alert, and
 * ExitGame saves and quits. OnApplicationPause stores a closing timestamp and calls
 * ScheduleNotification on the way out. On the way back it decides whether offline coins are due
 * and re-checks prize sets. The timestamp written to LAST_PLAY_TIME_STR on pause is what resume
 * reads back to measure time away. EnablePrizeSetCompletionNotification and ScheduleNotification
 * share the "prizeRedeemNotificationShouldbeScheduled" preference: the first sets it to 1 and the
 * second consumes it.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;



[System.Serializable]

public class QuitGame : MonoBehaviour {

    public GameObject quitAlert;

    public GameObject welcomePopup;

    public UIPanel HUDPanel;

    private NetworkHandler networkHandlerScript;

    /// <summary>
    /// Device time at launch or at the last resume; the pause handler measures how long the game
    /// was in the foreground from it.
    /// </summary>
    private System.DateTime foregroundTime;

    public QuitGame() {
    }

    public virtual void Start() {
        this.foregroundTime = Utility.GetTime();
        NotificationCenter.DefaultCenter().AddObserver(this, "HideAlert");
        NotificationCenter.DefaultCenter().AddObserver(this, "SetQuitAlert");
        NotificationCenter.DefaultCenter().AddObserver(this, "ExitGame");
        // The NetworkHandler object must exist in the scene when this Start runs;
        // ScheduleNotification sends saved game state through it.
        this.networkHandlerScript = (NetworkHandler) GameObject.Find("NetworkHandler").GetComponent("NetworkHandler");
        StartCoroutine(EnablePrizeSetCompletionNotification());
    }

    public virtual void Update() {
        // On Android the back button arrives as the escape key, so it closes any open popups and
        // then shows the quit alert.
        if (Input.GetKeyUp("escape")) {
            NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
            this.ShowAlert();
        }
    }

    public virtual IEnumerator ExitGame() {
        this.ScheduleNotification();
        // The one-second wait comes between saving the game state and calling Application.Quit.
        yield return new WaitForSeconds(1);
        Application.Quit();
    }

    public virtual void OnApplicationPause(bool pause) {
        System.DateTime now;
        System.TimeSpan timeDifferenceOfLaunchAndBackground;
        System.DateTime serverTimeAtLaunch;
        System.DateTime gameClosingTime;
        System.DateTime lastPlayedTime;
        int maxRegenInterval;
        int diff;
        if (Constants.DEBUG) {
            Debug.Log("On Pause Called:  " + pause);
        }

        if (pause) {
            // Cleared on pause so offline coins are granted only if the resume branch below sets
            // it again.
            CoinGenerationController.checkGenerateOfflineCoin = false;
            if (Application.internetReachability != NetworkReachability.NotReachable) {
                Debug.Log("Forground time while going to BG: ==== " + this.foregroundTime.ToString());
                now = Utility.GetTime();
                Debug.Log("current time while going to BG: ==== " + now.ToString());
                // Time spent in the foreground since launch or the last resume, by the device
                // clock.
                timeDifferenceOfLaunchAndBackground = now.Subtract(this.foregroundTime);
                Debug.Log("timeDifferenceOfLaunchAndBackground ==== " + timeDifferenceOfLaunchAndBackground);
                serverTimeAtLaunch = default(System.DateTime);
                // A server time stored at launch is preferred; without one the device clock stands
                // in, and the elapsed time is then added to the current time.
                if (PlayerPrefs.GetInt(Constants.IS_SERVER_TIME, 0) == 1) {
                    serverTimeAtLaunch = System.DateTime.Parse(PlayerPrefs.GetString(Constants.SERVER_TIME, Utility.GetTime().ToString()));
                    Debug.Log("Alex Log || Server Time on pause : " + serverTimeAtLaunch);
                } else {
                    serverTimeAtLaunch = Utility.GetTime();
                    Debug.Log("Alex Log || Device Time on pause : " + serverTimeAtLaunch);
                }

                Debug.Log("server time at launch" + serverTimeAtLaunch.ToString());
                // Example: stored server time 10:00 plus 5 minutes in the foreground gives a
                // closing time of 10:05, saved as a string for later parsing.
                gameClosingTime = serverTimeAtLaunch.Add(timeDifferenceOfLaunchAndBackground);
                PlayerPrefs.SetString(Constants.SAVE_STATE_TIME, gameClosingTime.ToString());
                Debug.Log("GameClosingTime : ==== " + gameClosingTime.ToString());
            }

            NotificationCenter.DefaultCenter().PostNotification(this, "RateAppDialogNo");
            // This saves the game state and stamps LAST_PLAY_TIME_STR, which the resume branch
            // reads back.
            this.ScheduleNotification();
            NotificationCenter.DefaultCenter().PostNotification(this, "UnScheduleSaveGameStateLocally");
            PlayerPrefs.Save();
        } else {
            this.foregroundTime = Utility.GetTime();
            // If no last play time was stored, the default is the current time, so the difference
            // is about zero and no offline coins are flagged.
            lastPlayedTime = System.DateTime.Parse(PlayerPrefs.GetString(Constants.LAST_PLAY_TIME_STR, string.Empty + System.DateTime.Now));
            maxRegenInterval = 60;
            diff = (int) this.foregroundTime.Subtract(lastPlayedTime).TotalSeconds;
            Debug.Log("** TimeDifference: " + diff + "restart-interval :" + maxRegenInterval * 2);
            // Example: last played at 12:00:00 and resumed at 12:01:30 gives diff 90, which is at
            // least 60, so offline coin generation is enabled.
            if (diff >= maxRegenInterval) {
                CoinGenerationController.checkGenerateOfflineCoin = true;
            }

            Debug.Log("Forground time: ==== " + this.foregroundTime.ToString());
            NotificationCenter.DefaultCenter().PostNotification(this, "GenerateOfflineCoin");
            NotificationCenter.DefaultCenter().PostNotification(this, "ScheduleSaveGameStateLocally");
            StartCoroutine(EnablePrizeSetCompletionNotification());
        }
    }

    public virtual void ScheduleNotification() {
        json gameState;
        // The save is skipped when nothing has changed. Clearing the flag after saving means the
        // next pause or exit saves only if a later change sets it again.
        if (GameStateController.isGameStateChanged) {
            gameState = Utility.PrepareGameState();
            Utility.SaveGameLocally(gameState.stringify());
            this.networkHandlerScript.SaveGameStateRequest(gameState);
            GameStateController.isGameStateChanged = false;
            if (Constants.DEBUG) {
                Debug.Log("GAME STATE SAVED.");
            }
        } else {
            if (Constants.DEBUG) {
                Debug.Log("GAME STATE NOT CHANGED.");
            }
        }

        var now = Utility.GetTime();
        // Stamped on every pause and exit, whether or not the state was saved.
        PlayerPrefs.SetString(Constants.LAST_PLAY_TIME_STR, string.Empty + now);
        PlayerPrefs.Save();
        if (PlayerPrefs.GetInt(Constants.PUSH_NOTIFICATION, 1) == 1) {
            GameStateController gameStateController;
            int coinsOnVault;
            int coinRegenLimit;
            int coinDifference;
            gameStateController = GameStateController.GetGameStateController();
            coinsOnVault = gameStateController.GetCoins();
            coinRegenLimit = gameStateController.GetCoinRegenLimit();
            coinDifference = coinRegenLimit - coinsOnVault;
            if (Constants.DEBUG) {
                Debug.Log("Coin Diff " + coinDifference);
            }

            int intervalForPrizeRedeemEvent;
            if (coinDifference > 0) {
                intervalForPrizeRedeemEvent = gameStateController.GetOfflineCoinRegenInterval() * coinDifference;
                if (Constants.DEBUG) {
                    Debug.Log("calculated time " + intervalForPrizeRedeemEvent);
                }
            }

            // The default of 2 means the flag was never set. Reading 1 consumes it, since it is
            // set back to 0 straight away.
            var shouldNotificationBeScheduled = PlayerPrefs.GetInt("prizeRedeemNotificationShouldbeScheduled", 2);
            if (shouldNotificationBeScheduled == 1) {
                intervalForPrizeRedeemEvent = gameStateController.GetOfflinePrizeRedeemMsgInterval();
                PlayerPrefs.SetInt("prizeRedeemNotificationShouldbeScheduled", 0);
                System.DateTime NextEventDate = Utility.GetTime();
                // Midnight at the start of the next day by the game clock.
                System.DateTime NextEventNotificationTime = new System.DateTime(NextEventDate.Year, NextEventDate.Month, NextEventDate.Day).AddDays(1);
                if (MetaDataController.GetMetaDataController().isDailyChallengeAvailableForDate(NextEventNotificationTime.Date.ToString("d"))) {
                    NextEventNotificationTime = NextEventNotificationTime.AddHours(18).AddMinutes(30);
                }
            }
        }
    }

    /// <summary>
    /// Does all its work before returning an empty enumerator, so StartCoroutine finishes it at
    /// once. Prize keys have the form "type,subtype": the first loop collects the distinct types in
    /// sorted order, and the second counts how many of subtypes 1 to 4 the player owns for each
    /// type.
    /// </summary>
    public virtual IEnumerator EnablePrizeSetCompletionNotification() {
        int count = 0;
        ArrayList prizeItems;
        Hashtable prizeItemsHash;
        prizeItems = new ArrayList();
        prizeItemsHash = MetaDataController.GetMetaDataController().GetMetaDataInstance().GetPrizeItems();
        foreach (DictionaryEntry entry in prizeItemsHash) {
            string[] temp = entry.Key.ToString().Split(',');
            if (!prizeItems.Contains(temp[0])) {
                prizeItems.Add(temp[0]);
            }
        }

        prizeItems.Sort();
        prizeItemsHash = GameStateController.GetGameStateController().GetPrizes();
        for (int i = 0; i < prizeItems.Count; i++) {
            count = 0;
            for (int j = 1; j < 5; j++) {
                if (prizeItemsHash.Contains(prizeItems[i].ToString() + "," + j)) {
                    count++;
                }
            }

            // Exactly three owned subtypes marks a set as one short of complete. Example: owning
            // "5,1", "5,2" and "5,4" gives count 3 and sets the flag. This method never clears the
            // flag.
            if (count == 3) {
                PlayerPrefs.SetInt("prizeRedeemNotificationShouldbeScheduled", 1);
            }
        }

        return UnityRuntimeServices.EmptyEnumerator;
    }

    public virtual void ShowAlert() {
        // Each popup is shown or hidden through its parent object, and gameplay is paused while
        // the alert is up.
        this.welcomePopup.transform.parent.gameObject.active = false;
        GameStateController.isGameRunning = false;
        this.quitAlert.transform.parent.gameObject.active = true;
        this.HUDPanel.alpha = 0;
        NotificationCenter.DefaultCenter().PostNotification(this, "UpdateParticles");
    }

    public virtual void HideAlert() {
        GameStateController.isGameRunning = true;
        this.quitAlert.transform.parent.gameObject.active = false;
        this.HUDPanel.alpha = 1;
        NotificationCenter.DefaultCenter().PostNotification(this, "UpdateParticles");
    }

    /// <summary>
    /// Closes the alert only if it is open, and unlike HideAlert it posts no UpdateParticles
    /// notification.
    /// </summary>
    public virtual void SetQuitAlert() {
        if (this.quitAlert.transform.parent.gameObject.active) {
            this.quitAlert.transform.parent.gameObject.active = false;
            GameStateController.isGameRunning = true;
            this.HUDPanel.alpha = 1;
        }
    }
}
