using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rewards, special coins, walls, level-up and shake, run through the start's commands.</summary>
public class SpecialCoinTests : HostTest
{
	/// <summary>The table items with that tag that the screen shows, by name.</summary>
	string[] Items(string tag)
	{
		return Run("screen").Split('\n').Where(l => l.StartsWith("item " + tag + " ")).Select(l => l.Split(' ')[2]).ToArray();
	}

	/// <summary>Taps one coin onto the table at each x at that z (in front of the drop line) and lets
	/// them land.</summary>
	void Drop(float z, params float[] xs)
	{
		Run("wait 3");
		foreach (float x in xs) Run("tap " + x + " " + z);
		Run("wait 1");
	}

	/// <summary>Puts a special coin on the table through the game's own generator and lets it land.</summary>
	void Spawn(string key)
	{
		SpecialCoinGenerationController.GetSpecialCoinGenerationController().GenerateSpecialCoin(key, new Vector3(0, 1, 3));
		Run("wait 1");
	}

	/// <summary>Saves the game's own state on the server with these table items, XP and level, then
	/// relaunches on it.</summary>
	void Relaunch(string items, int xp, int level)
	{
		string state = Utility.PrepareGameState().stringify().Replace("\"tableState\":[]", "\"tableState\":[" + items + "]")
			.Replace("\"xp\":0,\"level\":1,", "\"xp\":" + xp + ",\"level\":" + level + ",");
		server.Answer("{\"method\":\"saveGameStats\",\"deviceId\":\"" + Utility.GetDeviceId() + "\",\"bodyParams\":{\"gameState\":" + state + "}}");
		Restart("wait 3", "click Continue", "wait 1");
	}

	int Count(string text) { return log.ToString().Split('\n').Count(l => l.Contains(text)); }

	[Fact]
	public void CoinPopupsRollPrizesAndSpecialCoinsByTheConfigOdds()
	{
		EditServerFile("config.json", "\"singleCoin\": {\"spawnProbability\": 10, \"prizeRewardProbability\": 50}", "\"singleCoin\": {\"spawnProbability\": 100, \"prizeRewardProbability\": 100}");
		EditServerFile("config.json", "\"doubleCoin\": {\"spawnProbability\": 20, \"prizeRewardProbability\": 50}", "\"doubleCoin\": {\"spawnProbability\": 100, \"prizeRewardProbability\": 0}");
		EditServerFile("config.json", "\"TripleCoin\": {\"spawnProbability\": 30", "\"TripleCoin\": {\"spawnProbability\": 0");
		EditServerFile("config.json", "\"SilverCoin\": 20", "\"SilverCoin\": 100");
		StartPlaying();
		// Two prizes already lie on the table, behind the drop line; level 2 leaves room for the XP
		// this test collects.
		Relaunch("{\"px\":-1,\"py\":0.6,\"pz\":-6,\"type\":2,\"itemType\":101,\"subType\":1,\"itemId\":11},"
			+ "{\"px\":1,\"py\":0.6,\"pz\":-6,\"type\":2,\"itemType\":102,\"subType\":1,\"itemId\":21}", 25, 2);
		Assert.Equal(2, Items("Prizes").Length);

		// One coin: the roll is a prize, but no third prize is put on the table.
		Drop(-4, 0);
		Run("fall basket 1", "wait 4");
		Assert.Equal(2, Items("Prizes").Length);

		// Once the two are collected, the next single-coin popup puts a prize on the table.
		Drop(-4, 0);
		Run("fall basket 3", "wait 2");
		Assert.Empty(Items("Prizes"));
		Assert.True(Game.GetPrizes().ContainsKey("101,1") && Game.GetPrizes().ContainsKey("102,1"));
		Run("wait 2");
		Assert.Single(Items("Prizes"));

		// Two coins: a special coin; the first ever is the Kiip coin, the next one comes by the odds.
		Drop(-4, -1, 1);
		Run("fall basket 3", "wait 4");
		Assert.Empty(Items("Prizes"));
		Assert.Equal(new[] { "bonuscoin" }, Items("SpecialCoins"));
		Drop(-4, -1, 1);
		Run("fall basket 3", "wait 4");
		Assert.Equal(new[] { "silvercoin" }, Items("SpecialCoins"));

		// Three coins with no spawn odds: nothing.
		Drop(-4, -1, 0, 1);
		Run("fall basket 4", "wait 4");
		Assert.Empty(Items("SpecialCoins").Concat(Items("Prizes")));

		// Four coins in one popup are a coin attack: a prize and a special coin at once, and no
		// second roll when the popup closes.
		Drop(-4, -1.5f, -0.5f, 0.5f, 1.5f);
		Run("fall basket 4", "wait 0.1");
		Assert.Single(Items("Prizes"));
		Assert.Equal(new[] { "silvercoin" }, Items("SpecialCoins"));
		Run("wait 4");
		Assert.Single(Items("Prizes"));
		Assert.Single(Items("SpecialCoins"));

		// With all the odds on the slot coin's band, two coins spawn a slots coin.
		EditServerFile("config.json", "\"SilverCoin\": 100, \"WallCoin\": 10, \"RedCoin\": 5, \"BucketCoin\": 10, \"CoinShower\": 10, \"15XPCoin\": 15",
			"\"SilverCoin\": 0, \"WallCoin\": 0, \"RedCoin\": 0, \"BucketCoin\": 0, \"CoinShower\": 0, \"15XPCoin\": 0");
		EditServerFile("config.json", "\"30XPCoin\": 10, \"45XPCoin\": 5, \"LuckyCoin\": 5, \"SlotCoin\": 5", "\"30XPCoin\": 0, \"45XPCoin\": 0, \"LuckyCoin\": 0, \"SlotCoin\": 100");
		Restart("wait 3", "click Continue", "wait 1");
		Drop(-4, -1, 1);
		Run("fall basket 3", "wait 4");
		Assert.Equal(new[] { "slotscoin" }, Items("SpecialCoins"));
	}

	[Fact]
	public void SpecialCoinsInTheBasketApplyTheirEffectsAndGoBackToTheirPools()
	{
		EditServerFile("config.json", "\"singleCoin\": {\"spawnProbability\": 10", "\"singleCoin\": {\"spawnProbability\": 0");
		StartPlaying();
		UserStats stats = Game.GetUserStats();
		var effects = new (string key, Action check)[]
		{
			("2,0", () => Assert.Equal(("32", "2/25"), (Label("HUD/coinBank"), Label("HUD/xp")))),
			("4,0", () => Assert.Equal((32, 17), (stats.GetCoins(), stats.GetXp()))),
			("9,0", () => Assert.Equal(3, stats.GetSlotCards())),
			("13,0", () => Assert.Contains("Kiip: saveMoment Kiip Donut Bank", log.ToString())),
			("10,0", () => Assert.Equal(15, Items("Coins").Length)),
			("12,0", () => Assert.Equal(25, Items("Coins").Length)),
		};
		foreach (var (key, check) in effects)
		{
			Spawn(key);
			Run("fall basket 1", "wait 1");
			check();
			Assert.Equal(1, ((UnityScript.Lang.Array)SpecialCoinGenerationController.specialCoinsPool[key]).length);
			Assert.Equal(key == "12,0" ? new[] { "giantcoin" } : new string[0], Items("SpecialCoins"));
		}
		// The red coin's giant coin shook the table when it landed: every coin was pushed.
		Assert.Equal(2, Count("Handheld.Vibrate"));
		Assert.All(GameObject.FindGameObjectsWithTag("Coins"), c => Assert.Contains(c.GetComponent<Rigidbody>().forces, f => f.z == 400 * 1.3f));

		// The bucket: the gutters glow and pay as the basket until its time ends.
		GuttersGlow[] gutters = { GameObject.Find("gutter_left").GetComponent<GuttersGlow>(), GameObject.Find("gutter_right").GetComponent<GuttersGlow>() };
		Spawn("7,0");
		Run("fall basket 1", "wait 1");
		Assert.All(gutters, g => Assert.True(g.bucketFlag));
		int coins = stats.GetCoins();
		Run("fall gutter_left 1");
		Assert.Equal((coins + 1, 1f), (stats.GetCoins(), Game.GetBasketCoins()));
		Run("wait 20");
		Assert.All(gutters, g => Assert.False(g.bucketFlag));
		coins = stats.GetCoins();
		Run("fall gutter_right 1");
		Assert.Equal((coins, 0.02f), (stats.GetCoins(), stats.GetShakePoints()));

		// The lucky coin's popup steps through five coins and applies the one it stops on.
		UISprite[] popup = GameObject.Find("PopupController").GetComponent<PopupController>().specialCoinPopupList;
		var shown = new List<string>();
		(int xp, int wall, int table) before = (stats.GetXp(), stats.GetWallCoinCount(), Items("Coins").Length);
		Spawn("8,0");
		Run("fall basket 1");
		for (int i = 0; i < 50; i++, Run("wait 0.05"))
		{
			string on = string.Join(",", popup.Where(s => s.enabled).Select(s => s.spriteName));
			if (shown.LastOrDefault() != on) shown.Add(on);
		}
		Assert.Equal(6, shown.Count);
		Assert.Equal("luckycoin", shown[0]);
		Assert.Equal(new[] { "bonuscoin", "bucketcoin", "coinshower", "wallcoin", "xpbonus" }, shown.Skip(1).OrderBy(s => s));
		(int, int, int) after = (stats.GetXp(), stats.GetWallCoinCount(), Items("Coins").Length);
		switch (shown.Last())
		{
			case "bonuscoin": Assert.Equal((before.xp + 2, before.wall, before.table), after); break;
			case "xpbonus": Assert.Equal((before.xp + 30, before.wall, before.table), after); break;
			case "wallcoin": Assert.Equal((before.xp, before.wall + 1, before.table), after); break;
			case "coinshower": Assert.Equal((before.xp, before.wall, before.table + 15), after); break;
			case "bucketcoin": Assert.True(Game.GetIsBucketCoinActive()); break;
		}
	}

	[Fact]
	public void TheWallButtonSpendsAChargeToRaiseTheWallsForTheWallTime()
	{
		StartPlaying();
		Run("click HUD/ActivateWallCoin", "wait 1");
		Assert.DoesNotContain("Animation Walls", log.ToString());
		Assert.Equal("0", Label("HUD/wallcount"));

		for (int i = 0; i < 2; i++)
		{
			Spawn("11,0");
			Run("fall basket 1", "wait 1");
		}
		Assert.Equal("2", Label("HUD/wallcount"));
		Run("click HUD/ActivateWallCoin", "wait 1");
		Assert.Equal("1", Label("HUD/wallcount"));
		foreach (int i in new[] { 1, 2, 3 }) Assert.Contains("Animation Walls" + i + ": up" + i, log.ToString());
		// While the walls are up another click keeps the charge.
		Run("click HUD/ActivateWallCoin", "wait 27");
		Assert.Equal("1", Label("HUD/wallcount"));
		Assert.DoesNotContain("down1", log.ToString());
		Run("wait 3");
		foreach (int i in new[] { 1, 2, 3 }) Assert.Contains("Animation Walls" + i + ": down" + i, log.ToString());
		Assert.Equal(1, Count("Animation Walls1: up1"));
	}

	[Fact]
	public void XpReachingTheLevelsNeedShowsTheLevelUpPopupAndItsButtonGivesTheReward()
	{
		StartPlaying();
		// Each 45 XP coin reaches the next level: 25, 65, 115, then 175 at level 4, whose next level
		// is generated.
		var steps = new (string coin, Action reward)[]
		{
			("GIANT DONUT", () => Assert.Equal("10 coins, giantcoin", Items("Coins").Length + " coins, " + string.Join(",", Items("SpecialCoins")))),
			("WALL DONUT", () => Assert.Equal("1", Label("HUD/wallcount"))),
			("SHOWER DONUT", () => Assert.Equal(25, Items("Coins").Length)),
			("SILVER DONUT", () => Assert.Equal("182/259", Label("HUD/xp"))),
		};
		for (int level = 2; level <= 5; level++)
		{
			Spawn("6,0");
			Run("fall basket 1", "wait 1");
			string screen = Run("screen");
			Assert.Contains("panel UI Root/Anchor/Levelup", screen);
			Assert.DoesNotContain("panel UI Root/Anchor/HUD", screen);
			Assert.Equal(steps[level - 2].coin, Label("Levelup/coinLbl"));
			Assert.Equal(level - 1, Count("Amplitude: logEvent Level Up"));
			Run("click Levelup/LevelupBtn", "wait 3");
			Assert.Equal("level : " + level, Label("HUD/level"));
			steps[level - 2].reward();
		}
		Assert.Equal(175 + 84, MetaDataController.GetMetaDataController().GetLevelMetaData(5).GetRequiredXp());
	}

	[Fact]
	public void TheShakeButtonOrAStrongShakePushesTheItemsOnceTheMeterIsFullEnough()
	{
		StartPlaying();
		Drop(-6, -1, 1);
		Rigidbody[] back = GameObject.FindGameObjectsWithTag("Coins").Select(c => c.GetComponent<Rigidbody>()).ToArray();
		UIFilledSprite meter = GameObject.Find("shake").GetComponent<ShakeUI>().shakeSprite[0];
		UserStats stats = Game.GetUserStats();
		foreach (string shake in new[] { "click HUD/Shake", "shake" })
		{
			// Gutter coins fill the meter: 17 of them stay below 0.35, the 18th reaches it.
			Spawn("10,0");
			Run("fall basket 1");
			Drop(-4, -1, 0, 1);
			int pushes = back[0].forces.Count, vibrations = Count("Handheld.Vibrate");
			Run("fall gutter_left 17", shake, "wait 1");
			Assert.Equal(0.34f, meter.fillAmount, 3);
			Assert.Equal((pushes, vibrations), (back[0].forces.Count, Count("Handheld.Vibrate")));

			Run("fall gutter_right 1", shake, "wait 1");
			Assert.Equal((0f, 0f), (meter.fillAmount, stats.GetShakePoints()));
			Assert.Equal(vibrations + 1, Count("Handheld.Vibrate"));
			Assert.All(back, c =>
			{
				Assert.Equal(pushes + 1, c.forces.Count);
				Assert.Equal((0, 165, 264), ((int)Math.Round(c.forces.Last().x), (int)Math.Round(c.forces.Last().y), (int)Math.Round(c.forces.Last().z)));
			});
		}
	}
}
