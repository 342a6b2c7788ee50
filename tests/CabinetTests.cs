using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The prize cabinet and redeeming a full set, through the start and the server stand-in.</summary>
public class CabinetTests : HostTest
{
	static string Prize(int set, int colour, int count)
	{
		return "{\"prizeId\":" + (set - 100) + colour + ",\"name\":\"Prize\",\"sellPrice\":10,\"type\":" + set + ",\"subType\":" + colour + ",\"count\":" + count + "}";
	}

	static string TableItem(int category, int itemType, int subType, float x)
	{
		return "{\"px\":" + x + ",\"py\":0.6,\"pz\":5,\"type\":" + category + ",\"itemType\":" + itemType + ",\"subType\":" + subType + ",\"itemId\":1}";
	}

	const string Stats = "\"coins\":30,\"level\":1,\"basicToSilverRate\":-1";

	Cabinet Cabinet { get { return GameObject.Find("Cabinet").GetComponent<Cabinet>(); } }
	PrizeCounts Counts { get { return GameObject.Find("PrizeCounts").GetComponent<PrizeCounts>(); } }

	/// <summary>The page whose dot is drawn in front, checking that only one is.</summary>
	int DotPage()
	{
		int[] depths = Cabinet.paginationDots.Select(d => d.depth).ToArray();
		Assert.Equal(new[] { -2, -2, -2 }, depths.Where(d => d != 0));
		return Array.IndexOf(depths, 0);
	}

	int Count(int set, int colour) { return Game.GetPrizeItem(set + "," + colour)?.GetCount() ?? 0; }

	[Fact]
	public void CabinetShowsCountsTurnsPagesAndOpensOnACompletedSet()
	{
		SavePlayer(Stats, string.Join(",", Prize(101, 1, 2), Prize(101, 2, 1), Prize(107, 1, 1), Prize(107, 2, 1), Prize(107, 3, 1)),
			TableItem(2, 107, 4, 0));
		StartPlaying();
		string screen = Run("click HUD/Prizes", "screen");
		Assert.Contains("panel UI Root/Anchor/PrizeCabinet", screen);
		Assert.DoesNotContain("panel UI Root/Anchor/HUD", screen);
		// Four labels a set, sets in id order: 101 is labels 0-3, 107 labels 24-27.
		Assert.Equal(new[] { "2", "1", "0", "0" }, Enumerable.Range(0, 4).Select(i => Label("labelArray" + i)));
		Assert.Equal(new[] { "1", "1", "1", "0" }, Enumerable.Range(24, 4).Select(i => Label("labelArray" + i)));
		Assert.Equal("Coin bank limit up by 5", Label("redeemMsgLabels6"));
		Assert.Equal("Disabled", Counts.redemptionBtnArray[6].tag);
		Assert.Equal(0, DotPage());

		Run("click PrizeCabinet/prev-btn", "wait 1.1");
		Assert.Equal(0, DotPage());
		Run("click PrizeCabinet/next-btn", "wait 1.1", "click PrizeCabinet/next-btn", "wait 1.1");
		Assert.Equal(2, DotPage());
		Run("click PrizeCabinet/prev-btn", "wait 1.1");
		Assert.Equal(1, DotPage());
		Run("swipe -5", "wait 1.1");
		Assert.Equal(2, DotPage());
		// A swipe still moving while the page slides turns no further page.
		Run("swipe 5", "wait 0.2", "swipe 5", "wait 1.1");
		Assert.Equal(1, DotPage());
		Run("swipe 5", "wait 1.1");
		Assert.Equal(0, DotPage());

		// The last colour of set 107 reaches the basket: the cabinet opens on its page, the last.
		Run("click PrizeCabinet/close-btn", "fall basket 1", "wait 1.5");
		screen = Run("screen");
		Assert.Contains("panel UI Root/Anchor/PrizeCabinet", screen);
		Assert.DoesNotContain("item Prizes", screen);
		Assert.Equal(3, DotPage());
		Assert.Equal("1", Label("labelArray27"));
		Assert.Equal("Enabled", Counts.redemptionBtnArray[6].tag);
		Assert.Equal(4, Counts.btnArray[6].depth);
		Assert.Equal("Disabled", Counts.redemptionBtnArray[0].tag);
	}

	[Fact]
	public void RedeemGivesEachRewardTypeOnceAndOkPaysCoins()
	{
		string prizes = string.Join(",", Enumerable.Range(101, 9).SelectMany(set => Enumerable.Range(1, 4).Select(c => Prize(set, c, set == 101 ? 2 : 1))));
		SavePlayer(Stats, prizes, string.Join(",", TableItem(1, 1, 0, -1), TableItem(1, 1, 0, 0), TableItem(1, 1, 0, 1)));
		EditServerFile("config.json", "\"onlineCoinRegenInterval\": 30", "\"onlineCoinRegenInterval\": 1");
		StartPlaying();
		UserStats stats = Game.GetUserStats();

		// A set without all four colours redeems nothing.
		Run("click HUD/Prizes", "click PrizeCabinet/redemption_110", "wait 0.6");
		Assert.DoesNotContain("panel UI Root/Anchor/Dialog", Run("screen"));
		Run("click PrizeCabinet/close-btn");

		var rewards = new (int set, string message, Func<object> effect, object expected)[]
		{
			(102, "you have been awarded 5 Spin Tokens.", () => stats.GetSlotCards(), 5),
			(103, "the duration of side walls has been increased.", () => stats.GetDeltaSideWallTime(), 10),
			(104, "40 donuts will shower with giant donuts", () => stats.GetDeltaCoinsOnGiant(), 10),
			(105, "5[ffffff] more donuts have been added to Donut Shower.", () => stats.GetDeltaCoinsOnShower(), 5),
			(106, "new donuts will sometimes change to Silver donuts.", () => stats.GetBasicToSilverRate(), 16),
			// The bank had stopped at the old limit of 35; the regen of one coin a second now fills it to 40.
			(107, "your Donut Bank limit has been increased to 40[ffffff].", () => { Run("wait 8"); return Game.GetCoins(); }, 40),
			(108, "Side Wall count has been increased.", () => Label("HUD/wallcount"), "1"),
			(109, "30% donuts have been changed to Silver donuts.", () => Run("screen").Split('\n').Count(l => l.StartsWith("item SpecialCoins silvercoin")), 1),
		};
		foreach (var (set, message, effect, expected) in rewards)
		{
			Run("click HUD/Prizes", "click PrizeCabinet/redemption_" + set, "wait 0.6");
			Assert.Equal("Congratulations! " + message, Label("Dialog/msg"));
			Assert.Equal(0, Count(set, 1) + Count(set, 2) + Count(set, 3) + Count(set, 4));
			// Only the bank-limit reward is shared: its box is ticked before OK.
			if (set == 107) Run("click Dialog/checkBtn");
			Run("click Dialog/OkBtn", "wait 2");
			Assert.Equal(expected, effect());
		}
		// Nothing was shared before the box was ticked; it stays ticked for the later rewards.
		string firstPost = log.ToString().Split('\n').First(l => l.StartsWith("Facebook: PostMessageWithExtras"));
		Assert.StartsWith("Facebook: PostMessageWithExtras \"I’ve finally touched the 40 donut limit", firstPost);
		// Coins: shown in the dialog, added by its OK.
		Run("click HUD/Prizes", "click PrizeCabinet/redemption_101", "wait 0.6");
		Assert.Equal("Congratulations! 100 donuts have been added to your Donut Bank", Label("Dialog/msg"));
		Assert.Equal(new[] { 1, 1, 1, 1 }, Enumerable.Range(1, 4).Select(c => Count(101, c)));
		Assert.Equal(40, Game.GetCoins());
		Run("click Dialog/OkBtn", "wait 1.1");
		Assert.Equal(140, Game.GetCoins());
		Assert.Equal("140", Label("HUD/coinBank"));
		// Tapped again within 2 s: the set is still full, but nothing is redeemed.
		Run("click HUD/Prizes", "click PrizeCabinet/redemption_101", "wait 0.2");
		Assert.DoesNotContain("panel UI Root/Anchor/Dialog", Run("screen"));
		Assert.Equal(1, Count(101, 1));
		Run("click PrizeCabinet/close-btn", "wait 1");
	}
}
