/*
 * These tests check when the game saves, locally to game.txt and on the server: on its timers, on
 * pause and when quitting. They also check offline coins on resume and the analytics lines in the
 * log. LocalGame and ServerGame read the two copies back, so each assert sees whichever copy was
 * written last.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Saving, quitting and analytics, run from the start against the server stand-in.</summary>
public class SavingTests : HostTest
{
	string LocalGame() { return File.ReadAllText(Path.Combine(dataFolder, "game.txt")); }

	string ServerGame() { return server.Answer("{\"method\":\"getGameStats\",\"deviceId\":\"" + Utility.GetDeviceId() + "\"}"); }

	[Fact]
	public void GameIsSavedOnItsTimersAndOnPauseAndResumeCreditsOfflineCoins()
	{
		StartPlaying();
		// 30 starting coins plus 100 gives 130.
		Game.IncrementCoins(100);
		Run("wait 290");
		Assert.DoesNotContain("\"coins\":130", LocalGame());
		Run("wait 10");
		// The local save lands between 290 s and 300 s after the start.
		Assert.Contains("\"coins\":130", LocalGame());
		Run("wait 290");
		Assert.DoesNotContain("\"coins\":130", ServerGame());
		Run("wait 10");
		// The server save lands between 590 s and 600 s, one local interval later.
		Assert.Contains("\"coins\":130", ServerGame());

		// 130 minus 110 leaves 20.
		Game.DecrementCoins(110);
		Run("pause");
		Assert.NotEqual("", PlayerPrefs.GetString(Constants.SAVE_STATE_TIME));
		Assert.Contains("\"coins\":20", LocalGame());
		Run("wait 0.1");
		// The upload on pause reaches the server within 0.1 s.
		Assert.Contains("\"coins\":20", ServerGame());
		// Twenty minutes away: 1200 s at the config's offline interval of 300 s is 4 coins.
		foreach (string key in new[] { Constants.LAST_PLAY_TIME_STR, Constants.SAVE_STATE_TIME })
			PlayerPrefs.SetString(key, DateTime.Parse(PlayerPrefs.GetString(key)).AddMinutes(-20).ToString());
		// Both times are moved 20 minutes back, so the resume finds the player away.
		Run("resume", "wait 1");
		Assert.Equal("While you were away you received 4 coins!", Label("welcomePopup/welcomeMessage"));
		Run("click Continue", "wait 1");
		Assert.Equal(24, Game.GetCoins());

		// A short pause shows the pause dialog and credits nothing.
		Run("pause", "wait 0.1", "resume", "wait 1");
		Assert.Equal("Your game has been paused, Please tap resume to continue!", Label("Dialog/msg"));
		Assert.Equal(24, Game.GetCoins());
	}

	[Fact]
	public void EscapeShowsTheQuitAlertNoResumesYesSavesAndQuits()
	{
		StartPlaying();
		Game.IncrementCoins(7);
		Run("key escape");
		Assert.Contains("panel UI Root/Anchor/QuitAlert", Run("screen"));
		Assert.False(GameStateController.isGameRunning);
		Run("click quitAlert/noBtn");
		Assert.DoesNotContain("QuitAlert", Run("screen"));
		Assert.True(GameStateController.isGameRunning);

		// Yes saves the game and then quits after a delay: not yet at 0.5 s, but by 1.1 s.
		Run("key escape", "click quitAlert/yesBtn", "wait 0.5");
		Assert.False(host.Quit);
		// 30 plus 7 gives 37.
		Assert.Contains("\"coins\":37", LocalGame());
		Assert.Contains("\"coins\":37", ServerGame());
		Run("wait 0.6");
		Assert.True(host.Quit);
	}

	[Fact]
	public void AnalyticsEventsCarryTheirAttributes()
	{
		// One coin in the basket levels up and completes all three of today's tasks.
		EditServerFile("metadata.json", "\"name\": \"Coin\", \"xp\": 1", "\"name\": \"Coin\", \"xp\": 25");
		// Each of today's three tasks becomes one coin into the basket.
		foreach (string task in new[] { "\"taskType\": 1, \"taskItem\": 0, \"itemQuantity\": 20", "\"taskType\": 2, \"taskItem\": 2, \"itemQuantity\": 2",
			"\"taskType\": 4, \"taskItem\": 0, \"itemQuantity\": 1" })
			EditServerFile("metadata.json", task, "\"taskType\": 1, \"taskItem\": 0, \"itemQuantity\": 1");
		StartPlaying();
		string id = Utility.GetDeviceId();
		Assert.Contains("Amplitude: logEvent Game Launched {Device Id=" + id + ", App Type=android}", log.ToString());
		Assert.Contains("Amplitude: logEvent Game Played {Device ID=" + id + ", App Type=android}", log.ToString());

		// The next store purchase is approved, so the 550-coin pack is bought.
		StoreKitHandler.ApproveNextPurchase();
		Run("click HUD/CoinShop", "click CoinShop/btn02", "click Dialog/OkBtn");
		Assert.Contains("Amplitude: logEvent InApp Purcahsed {Number of Coins=550, App Type=android}", log.ToString());

		Run("tap 0 -4", "wait 1", "fall basket 1", "wait 1");
		// The level number is matched as a single digit.
		Assert.Matches(@"Amplitude: logEvent Level Up 1-5 \{Level Number=\d, App Type=android\}", log.ToString());
		Assert.Contains("Amplitude: logEvent Daily Challenge Completed", log.ToString());
		Run("click Levelup/LevelupBtn", "wait 1", "click HUD/DailyChallenge", "click DailyChallenge/ClaimBtn");
		Assert.Contains("Amplitude: logEvent Daily Challenge Reward Claimed", log.ToString());
	}
}
