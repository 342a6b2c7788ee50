/*
 * These tests start a game from a saved state planted on the server, then use tap, fall and wait
 * commands to check coin drops, the bank popup, timed coin regen, the basket, the gutters and the
 * table rebuilt at the next launch. The screen dump has one "item" line for each object on the
 * table, and the helpers compare those lines. Positions in a dump are the x, height and depth of
 * each item.
 */
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>Play jobs through the start: drops, the bank, regen, the basket, gutters, restore.</summary>
public class PlayTests : HostTest
{
	/// <summary>Starts and plays a saved game the server holds for this device: its user stats and table.</summary>
	void StartSaved(string userStats, string tableState = "")
	{
		// The save is planted after Start but before Continue, so clicking Continue loads it.
		Start();
		string device = Utility.GetDeviceId();
		string player = "{\"player\":{\"deviceId\":\"" + device + "\",\"userStats\":{" + userStats + "},\"tableState\":[" + tableState + "],\"prizes\":[]}}";
		// The player JSON is sent as one escaped string, as the server stores a game state.
		server.Answer("{\"method\":\"saveGameStats\",\"deviceId\":\"" + device + "\",\"bodyParams\":{\"gameState\":" + JsonSerializer.Serialize(player) + "}}");
		Run("wait 3", "click Continue", "wait 1");
	}

	static string Item(int type, int itemType, int subType, float z)
	{
		// Like TableItem in the challenge tests, but with rotations and without itemId.
		return "{\"px\":0,\"py\":0.6,\"pz\":" + z + ",\"rx\":270,\"ry\":0,\"rz\":0,\"type\":" + type + ",\"itemType\":" + itemType + ",\"subType\":" + subType + "}";
	}

	static int[] Stars()
	{
		// Reads the depth of each star sprite; the asserts show each drop turns one star from 2 to
		// -2.
		return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<DropCoins>().starsArray.Select(s => s.depth).ToArray();
	}

	static string[] Items(string screen) { return screen.Split('\n').Where(l => l.StartsWith("item ")).ToArray(); }

	[Fact]
	public void TapsDropCoinsWhileStarsLastAndEveryThirdIsSilver()
	{
		StartSaved("\"coins\":30,\"level\":1,\"basicToSilverRate\":3");
		Run("tap 0 -4", "wait 0.1");
		Assert.Equal(new[] { "item Coins coin (0.00, 0.60, -4.00)" }, Items(Run("screen")));
		Assert.Equal("29", Label("HUD/coinBank"));
		Assert.Equal(new[] { 2, 2, 2, -2 }, Stars());

		// A tap at depth 2 drops nothing.
		Run("tap 0 2", "wait 0.1");
		Assert.Single(Items(Run("screen")));

		// Only three of these four taps drop a coin: with one drop already made, the fourth drop
		// uses the last star. The third drop, at (-1, -4), is silver, matching basicToSilverRate
		// 3.
		Run("tap 1 -4", "wait 0.1", "tap -1 -4", "wait 0.1", "tap 2 -5", "wait 0.1", "tap -2 -5", "wait 0.1");
		string[] items = Items(Run("screen"));
		Assert.Equal(new[] { "coin", "coin", "silvercoin", "coin" }, items.Select(i => i.Split(' ')[2]));
		Assert.Equal("item SpecialCoins silvercoin (-1.00, 0.60, -4.00)", items[2]);
		// 29 minus three basic drops gives 26, so the silver drop was not paid from the bank
		// either.
		Assert.Equal("26", Label("HUD/coinBank"));
		Assert.Equal(new[] { -2, -2, -2, -2 }, Stars());

		// After 3 s the stars are back and a tap drops again.
		Run("wait 3", "tap -2 -5", "wait 0.1");
		Assert.Equal(5, Items(Run("screen")).Length);
		Assert.Equal("25", Label("HUD/coinBank"));
	}

	[Fact]
	public void AnEmptyBankOpensTheBankPopupWithItsButtons()
	{
		StartSaved("\"coins\":0,\"level\":1");
		string screen = Run("tap 0 -4", "wait 1.1", "screen");
		Assert.Contains("panel UI Root/Anchor/CoinBankPopup", screen);
		Assert.DoesNotContain("panel UI Root/Anchor/HUD", screen);
		Assert.Empty(Items(screen));
		// The popup's countdown reads between 00:20 and 00:29.
		Assert.Matches("^00:2[0-9]$", Label("CoinBankPopup/timer"));

		screen = Run("click CoinBankPopup/Buy", "screen");
		Assert.Contains("panel UI Root/Anchor/CoinShop", screen);
		Assert.DoesNotContain("CoinBankPopup", screen);
		screen = Run("click CoinShop/close-btn", "tap 0 -4", "click CoinBankPopup/Free", "screen");
		Assert.Contains("panel UI Root/Anchor/FreeCoins", screen);
		Assert.DoesNotContain("CoinBankPopup", screen);
		screen = Run("click FreeCoins/close-btn", "tap 0 -4", "click CoinBankPopup/close-btn", "screen");
		Assert.Contains("panel UI Root/Anchor/HUD", screen);
		Assert.DoesNotContain("CoinBankPopup", screen);
		Assert.True(GameStateController.isGameRunning);
	}

	[Fact]
	public void OnlineTimerAddsACoinEachIntervalUpToTheLimit()
	{
		// A 10 s interval lets two regen coins arrive within the 30 s of samples.
		EditServerFile("config.json", "\"onlineCoinRegenInterval\": 30", "\"onlineCoinRegenInterval\": 10");
		StartSaved("\"coins\":33,\"level\":1");
		// Sixty samples, one every 0.5 s, pairing the bank with the timer label.
		var seen = Enumerable.Range(0, 60).Select(i => (bank: Run("wait 0.5") + Label("HUD/coinBank"), timer: Label("HUD/coinTimer"))).ToList();
		Assert.Equal(new[] { "33", "34", "35" }, seen.Select(s => s.bank).Distinct());
		foreach (string bank in new[] { "33", "34" })
		{
			int[] timers = seen.Where(s => s.bank == bank).Select(s => int.Parse(s.timer)).ToArray();
			Assert.All(timers, t => Assert.InRange(t, 1, 10));
			// The timer counts down within each bank value.
			Assert.Equal(timers.OrderByDescending(t => t), timers);
			Assert.True(timers.First() > timers.Last());
		}
		// About 10 s at 0.5 s a sample gives roughly 20 samples at 34.
		Assert.InRange(seen.Count(s => s.bank == "34"), 16, 24);
		// The frame that adds the last coin still shows the reset timer; the next one clears it.
		Assert.All(seen.Where(s => s.bank == "35").Skip(1), s => Assert.Equal("", s.timer));
		Run("wait 15");
		// After 15 s more the bank is still 35, so regen stops there.
		Assert.Equal("35", Label("HUD/coinBank"));
	}

	[Fact]
	public void ItemsEnteringTheBasketPayAndLeaveTheTable()
	{
		// Two coins at depth 5 and 4.5 fall first, then a prize at 3, then an xp15coin at 2.
		StartSaved("\"coins\":20,\"xp\":0,\"level\":1", string.Join(",", Item(1, 1, 0, 5), Item(1, 1, 0, 4.5f), Item(2, 101, 1, 3), Item(3, 4, 0, 2)));
		var popups = GameObject.Find("PopupController").GetComponent<PopupController>();
		string[] items = Items(Run("fall basket 2", "wait 0.1", "screen"));
		Assert.Equal(new[] { "item Prizes prize (0.00, 0.60, 3.00)", "item SpecialCoins xp15coin (0.00, 0.60, 2.00)" }, items);
		// Each coin adds 1 to the bank and 1 XP: 20 becomes 22 and XP becomes 2.
		Assert.Equal("22", Label("HUD/coinBank"));
		Assert.Equal("2/25", Label("HUD/xp"));
		Assert.Equal(2, Game.GetBasketCoins());
		Assert.Equal(2, GameStateController.coinsPool.Count);
		Assert.Equal(-0.7f, popups.popup.transform.position.y);
		Assert.Equal(new[] { false, true, false, false }, popups.popupList.Select(p => p.GetComponent<UISprite>().enabled));

		Run("fall basket", "wait 0.1");
		Assert.Equal(1, Game.GetPrizeItem("101,1").GetCount());
		Assert.Equal(0, Game.GetPrizeOnTableCount());
		// The prize adds 5 XP: 2 becomes 7.
		Assert.Equal("7/25", Label("HUD/xp"));
		Assert.Null(GameObject.Find("prize"));
		Assert.Equal(0.5f, popups.prizePopup.transform.position.y);

		Assert.Empty(Items(Run("fall basket", "wait 0.1", "screen")));
		// The xp15coin adds 15 XP (7 to 22) and no coins, and it goes back to its pool.
		Assert.Equal("22/25", Label("HUD/xp"));
		Assert.Equal("22", Label("HUD/coinBank"));
		Assert.Equal(1, ((UnityScript.Lang.Array)SpecialCoinGenerationController.specialCoinsPool[Constants.XP15_COIN]).length);
		Assert.Equal(new[] { 2 }, Enumerable.Range(0, 12).Where(i => popups.specialCoinPopupList[i].enabled));
		Assert.Equal(2, Game.GetBasketCoins());
	}

	[Fact]
	public void GuttersFillTheShakeMeterAndTheSpaceBasketReturnsItemsUnpaid()
	{
		// Six items: three coins, then a prize, a silver coin and one more coin.
		StartSaved("\"coins\":20,\"xp\":0,\"level\":1", string.Join(",", Item(1, 1, 0, 5), Item(1, 1, 0, 4.5f), Item(1, 1, 0, 4),
			Item(2, 101, 1, 3), Item(3, 2, 0, 2), Item(1, 1, 0, 1)));
		UIFilledSprite meter = GameObject.Find("shake").GetComponent<ShakeUI>().shakeSprite[0];
		Run("fall gutter_left 2", "wait 0.1", "fall gutter_right", "wait 0.1");
		Assert.Equal(3, Items(Run("screen")).Length);
		// Three items lost in the gutters put 0.06 on the shake meter and in the saved shake
		// points.
		Assert.Equal(0.06f, meter.fillAmount, 5);
		Assert.Equal(0.06f, Game.GetUserStats().GetShakePoints(), 5);
		Assert.Equal((2, 1), (Game.GetLeftGutterCoins(), Game.GetRightGutterCoins()));
		Assert.Equal(3, GameStateController.coinsPool.Count);

		// The space basket takes the last three items without paying: bank, XP, prizes and meter
		// are unchanged.
		Assert.Empty(Items(Run("fall SpaceBasket 3", "wait 0.1", "screen")));
		Assert.Equal("20", Label("HUD/coinBank"));
		Assert.Equal("0/25", Label("HUD/xp"));
		Assert.Equal(0.06f, meter.fillAmount, 5);
		Assert.Null(Game.GetPrizeItem("101,1"));
		Assert.Equal(0, Game.GetPrizeOnTableCount());
		// The three gutter coins and the one coin taken by the space basket all go back to the
		// coin pool.
		Assert.Equal(4, GameStateController.coinsPool.Count);
		Assert.Equal(1, ((UnityScript.Lang.Array)SpecialCoinGenerationController.specialCoinsPool[Constants.SILVER_COIN]).length);
		Assert.Equal(0, Game.GetBasketCoins());
	}

	[Fact]
	public void TheSavedTableIsRebuiltAtTheNextLaunch()
	{
		// A coin banked first puts the local save ahead of the server's, whether or not its upload lands first.
		StartSaved("\"coins\":20,\"level\":1,\"basicToSilverRate\":2,\"shakePoints\":0.5", Item(1, 1, 0, 5) + "," + Item(2, 101, 2, 3));
		// The basket banks the first coin (20 to 21), then two taps spend two coins, leaving the
		// prize and two dropped coins.
		string[] before = Items(Run("fall basket", "tap 1 -4", "wait 0.1", "tap -1 -5", "wait 0.1", "screen"));
		Assert.Equal(3, before.Length);
		// Pausing saves the game before the restart.
		Run("pause");
		Restart("wait 3", "click Continue", "wait 1");
		Assert.Equal(before.OrderBy(i => i), Items(Run("screen")).OrderBy(i => i));
		Assert.Equal(3, Game.GetTableState().Count);
		Assert.Equal(1, Game.GetPrizeOnTableCount());
		Assert.Equal("19", Label("HUD/coinBank"));
		Assert.Equal(0.5f, Game.GetUserStats().GetShakePoints());
		Run("fall basket 3", "wait 0.1");
		Assert.Equal(1, Game.GetPrizeItem("101,2").GetCount());
		// 9 XP is the first banked coin plus the three items dropped into the basket now.
		Assert.Equal("9/25", Label("HUD/xp"));
	}
}
