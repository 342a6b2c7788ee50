/*
 * These tests drive a full game through HostTest's scripted commands ("click", "fall", "shake",
 * "wait", "screen") to check the daily challenge window, its task progress, the reward claim and
 * the daily message. Each test edits the server's JSON files and the saved player before
 * StartPlaying, because the game reads them while it starts. Later-day cases edit the files again
 * and then Restart. The helpers read the window and the task records from live game objects, so
 * they only work while the challenge window exists in the scene.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The daily challenge and the daily message, through the start and the server stand-in.</summary>
public class ChallengeTests : HostTest
{
	/// <summary>
	/// Builds one saved tableState entry at x 0, height 0.6 and depth z, with itemId fixed at 1;
	/// several entries are joined with commas into the table array.
	/// </summary>
	static string TableItem(int category, int itemType, int subType, float z)
	{
		return "{\"px\":0,\"py\":0.6,\"pz\":" + z + ",\"type\":" + category + ",\"itemType\":" + itemType + ",\"subType\":" + subType + ",\"itemId\":1}";
	}

	/// <summary>
	/// Looks the window up by object name on every use, so each read sees the current scene.
	/// </summary>
	DailyChallengeUI Window { get { return GameObject.Find("DailyChallengeUI").GetComponent<DailyChallengeUI>(); } }

	/// <summary>
	/// Counts the visible tick marks; the asserts expect one for each completed task (0, 2, then
	/// 3).
	/// </summary>
	int Ticks() { return Window.tickMarks.Count(t => t.gameObject.activeSelf); }

	/// <summary>
	/// Indexes the task record by the metadata task id (1, 2, 3), not by a zero-based position.
	/// </summary>
	DailyChallengeTask Task(int id) { return (DailyChallengeTask)DailyChallengeController.GetDailyChallengeController().GetDailyChallenge().GetTaskRecord()[id]; }

	[Fact]
	public void CoinsSpecialCoinsAndShakesCompleteTheTasksAndTheClaimPaysCoinsAndXp()
	{
		// Lowers a task's quantity from 20 to 2 so two coins complete it; the asserts name this
		// task Coin Collector.
		EditServerFile("metadata.json", "\"itemQuantity\": 20", "\"itemQuantity\": 2");
		// One shake point allows the single shake the Shake It task needs; the two coins sit at
		// depth 6, in front of the two silver coins at depth 5.
		SavePlayer("\"coins\":30,\"level\":1,\"shakePoints\":1,\"basicToSilverRate\":-1", "",
			string.Join(",", TableItem(1, 1, 0, 6), TableItem(1, 1, 0, 6), TableItem(3, 2, 0, 5), TableItem(3, 2, 0, 5)));
		StartPlaying();
		string screen = Run("click HUD/DailyChallenge", "screen");
		Assert.Contains("panel UI Root/Anchor/DailyChallenge", screen);
		// Opening the challenge window pauses play.
		Assert.False(GameStateController.isGameRunning);
		// Names are sorted because the test does not rely on the order the window lists them in.
		Assert.Equal(new[] { "Coin Collector", "Shake It", "Silver Hunter" }, Enumerable.Range(0, 3).Select(i => Label("taskNames" + i)).OrderBy(n => n));
		Assert.Contains("label UI Root/Anchor/DailyChallenge/taskDescriptions1: Push 2 silver coins into the basket", screen);
		Assert.Equal(("0 % Done", "ok", 0), (Label("progressLabel"), Label("DailyChallenge/btnText"), Ticks()));

		// The first item into the basket is a coin: task 1 counts 1 of its 2.
		Run("click DailyChallenge/close-btn", "fall basket 1");
		Assert.Equal((1, 0), (Task(1).GetCollectedQuantity(), Task(1).IsTaskCompleted()));
		// The second coin completes task 1, the shake completes Shake It, and the next item is a
		// silver coin, so task 2 stands at 1 of 2.
		Run("fall basket 1", "shake", "fall basket 1", "wait 1");
		Assert.Equal((1, 0), (Task(2).GetCollectedQuantity(), Task(2).IsTaskCompleted()));
		Run("click HUD/DailyChallenge");
		// Two of three tasks show 66, not 67.
		Assert.Equal(("66 % Done", "ok", 2), (Label("progressLabel"), Label("DailyChallenge/btnText"), Ticks()));

		Run("click DailyChallenge/close-btn", "fall basket 1", "wait 1", "click HUD/DailyChallenge");
		Assert.Equal(("100 % Done", "claim", 3), (Label("progressLabel"), Label("DailyChallenge/btnText"), Ticks()));
		// Snapshot before claiming, so the reward is measured as a difference.
		int coins = Game.GetCoins(), xp = Game.GetUserStats().GetXp();
		screen = Run("click DailyChallenge/ClaimBtn", "wait 0.5", "screen");
		Assert.Contains("panel UI Root/Anchor/DailyChallengeReward", screen);
		Assert.Equal(("50", "20"), (Label("rewardMsg0"), Label("rewardMsg1")));
		// Right after the claim only the 20 XP has arrived; the coins are still held back.
		Assert.Equal((coins, xp + 20), (Game.GetCoins(), Game.GetUserStats().GetXp()));
		Run("click DailyChallengeReward/chkBox", "send DailyChallengeUI CloseDailyReward", "wait 1.1");
		// The 50 coins are credited only after the reward window is closed and the wait has
		// passed.
		Assert.Equal(coins + 50, Game.GetCoins());
		Assert.DoesNotContain("DailyChallengeReward", Run("screen"));
		// With the box checked, the log holds the share text followed by the reward link.
		Assert.Contains("bagged 50 donuts and 20 XP" + StringConstants.DAILY_CHALLENGE_CTA + "\" " + Constants.FACEBOOK_COIN_XP_DAILY_REWAD_URL, log.ToString());

		// Claimed: the button shows the claimed message, not the window.
		screen = Run("click HUD/DailyChallenge", "screen");
		Assert.DoesNotContain("panel UI Root/Anchor/DailyChallenge", screen);
		Assert.Equal("You have already claimed the reward for today. Come back tomorrow for another challenge.", Label("Dialog/msg"));
	}

	[Fact]
	public void APrizeTaskAndPrizeRewardAndAMissingChallengeShowsItsMessage()
	{
		// Swaps the Shake It task for a prize task on item type 103, the prize the saved table
		// holds.
		EditServerFile("metadata.json", "\"name\": \"Shake It\", \"description\": \"Shake the table once\", \"taskType\": 4, \"taskItem\": 0",
			"\"name\": \"Prize Picker\", \"description\": \"Push a prize into the basket\", \"taskType\": 3, \"taskItem\": 103");
		// Turns the first reward into one prize of item type 107 instead of 50 coins.
		EditServerFile("metadata.json", "\"rewardType\": 1, \"rewardItem\": 0, \"rewardAmount\": 50", "\"rewardType\": 3, \"rewardItem\": 107, \"rewardAmount\": 1");
		// The saved challenge carries today's local date, so its stored progress applies to
		// today's challenge.
		string today = DateTime.Now.ToString("yyyy-MM-dd");
		// Tasks 1 and 2 are saved as completed, so only the prize task is left.
		SavePlayer("\"coins\":30,\"level\":1,\"basicToSilverRate\":-1", "", TableItem(2, 103, 1, 5),
			",\"dailyChallenge\":{\"challengeDate\":\"" + today + "\",\"isChallengeCompleted\":0,\"tasks\":["
			+ "{\"taskId\":1,\"collectedQuantity\":20,\"isTaskCompleted\":1},{\"taskId\":2,\"collectedQuantity\":2,\"isTaskCompleted\":1}]}");
		StartPlaying();
		Run("click HUD/DailyChallenge");
		Assert.Equal(("66 % Done", 2), (Label("progressLabel"), Ticks()));
		Run("click DailyChallenge/close-btn", "fall basket 1", "wait 1", "click HUD/DailyChallenge");
		Assert.Equal(("100 % Done", "claim", 3), (Label("progressLabel"), Label("DailyChallenge/btnText"), Ticks()));

		int coins = Game.GetCoins();
		Run("click DailyChallenge/ClaimBtn", "wait 0.5");
		// Single fails if the prize list holds none or more than one prize of type 107.
		var won = Game.GetPrizes().Values.Cast<PrizeItem>().Single(p => p.GetItemType() == 107);
		Assert.Equal(1, won.GetCount());
		Assert.Equal(won.GetName(), Label("DailyChallengeReward/rewardMsg0"));
		Assert.StartsWith("Prize 7 ", won.GetName());
		Assert.True(Window.prizeRewardImages[6].gameObject.activeSelf);
		Run("send DailyChallengeUI CloseDailyReward", "wait 1.1");
		// A prize reward adds no coins.
		Assert.Equal(coins, Game.GetCoins());

		// A later day's metadata without a challenge: the button shows the missing message.
		EditServerFile("config.json", "\"metaDataVersionNo\": 1", "\"metaDataVersionNo\": 2");
		// Renaming the key hides every challenge from the metadata, and the version number is
		// raised beside it before the restart.
		EditServerFile("metadata.json", "\"dailyChallenges\"", "\"retiredChallenges\"");
		Restart("wait 3", "click Continue", "wait 1", "click HUD/DailyChallenge");
		Assert.DoesNotContain("panel UI Root/Anchor/DailyChallenge", Run("screen"));
		Assert.Equal("There is no challenge for today. Keep checking and you will find one soon!", Label("Dialog/msg"));
	}

	[Fact]
	public void AChallengeWithTwoCoinRewardsPaysBoth()
	{
		// Changes the second reward from type 2 to type 1, so both rewards pay coins.
		EditServerFile("metadata.json", "\"rewardType2\": 2, \"rewardItem2\": 0, \"rewardAmount2\": 20", "\"rewardType2\": 1, \"rewardItem2\": 0, \"rewardAmount2\": 20");
		// A saved, fully completed challenge lets the test claim straight away.
		SavePlayer("\"coins\":30,\"level\":1,\"basicToSilverRate\":-1", "", "",
			",\"dailyChallenge\":{\"challengeDate\":\"" + DateTime.Now.ToString("yyyy-MM-dd") + "\",\"isChallengeCompleted\":1,\"tasks\":["
			+ "{\"taskId\":1,\"collectedQuantity\":20,\"isTaskCompleted\":1},{\"taskId\":2,\"collectedQuantity\":2,\"isTaskCompleted\":1},"
			+ "{\"taskId\":3,\"collectedQuantity\":1,\"isTaskCompleted\":1}]}");
		StartPlaying();
		Run("click HUD/DailyChallenge", "click DailyChallenge/ClaimBtn", "wait 0.5", "send DailyChallengeUI CloseDailyReward", "wait 1.1");
		// 30 saved coins plus 50 from the first reward and 20 from the second gives 100.
		Assert.Equal(100, Game.GetCoins());
	}

	[Fact]
	public void DailyMessageShowsOnPlayAndItsButtonOpensItsWindow()
	{
		// Turns the daily message on in the config before the game starts.
		EditServerFile("config.json", "\"showDailyMessage\": 0", "\"showDailyMessage\": 1");
		StartPlaying();
		Assert.Contains("panel UI Root/Anchor/DailyMessage", Run("screen"));
		Assert.Equal(("Welcome back", "New coin packs are in the shop.", "shop"), (Label("titleLabel"), Label("messageLabel"), Label("DailyMessage/buttonText")));
		// Like the challenge window, the message pauses play.
		Assert.False(GameStateController.isGameRunning);
		string screen = Run("click DailyMessage/DailyMessageBtn", "screen");
		Assert.DoesNotContain("panel UI Root/Anchor/DailyMessage", screen);
		Assert.Contains("panel UI Root/Anchor/CoinShop", screen);

		// With the message off, play starts without it.
		EditServerFile("config.json", "\"showDailyMessage\": 1", "\"showDailyMessage\": 0");
		// The config is edited back first, so the restarted game finds the message off.
		Restart("wait 3", "click Continue", "wait 1");
		Assert.DoesNotContain("DailyMessage", Run("screen"));
	}
}
