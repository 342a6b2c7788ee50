/*
 * Drives the game's windows through the host's commands and checks what they show, the log lines
 * their actions write, and whether the game pauses. Find looks objects up by path suffix whether
 * shown or not, while Shows and the inherited Label read only the screen text, so hidden parts are
 * checked through Find. Server config and metadata are edited before the game starts, and Restart
 * keeps the data folder, which lets a test check what survives a new launch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Windows run from the start: rate app, coin shop, free coins, menu and the HUD.</summary>
public class WindowTests : HostTest
{
	/// <summary>The object, shown or not, whose path ends in the given path.</summary>
	static GameObject Find(string path)
	{
		// First throws when no object ends in that path; the leading slash stops a path from
		// matching the tail of a longer name.
		return Engine.Objects.First(o => ("/" + GameHost.PathOf(o)).EndsWith("/" + path));
	}

	static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

	/// <summary>
	/// The newline after the panel path keeps Menu from matching Menu/InfoPanel, so nested panels
	/// are asked for by their full path.
	/// </summary>
	bool Shows(string panel) { return Run("screen").Contains("panel UI Root/Anchor/" + panel + "\n"); }

	[Fact]
	public void RateAppAsksFromItsLevelAfterItsIntervalUntilRated()
	{
		// Level 2 and a twenty-second interval mean the dialog must wait for both.
		EditServerFile("config.json", "\"rateAppLevel\": 1", "\"rateAppLevel\": 2");
		EditServerFile("config.json", "\"timeInterval\": 300, \"isEnabled\": 0", "\"timeInterval\": 20, \"isEnabled\": 1");
		StartPlaying();
		Run("wait 25");
		Assert.False(Shows("RateAppDialog"));
		Game.IncrementXp(25);
		Run("click Levelup/LevelupBtn", "pause", "wait 0.1");
		// After the restart, 10 seconds is not yet the interval; at 20 the question appears and
		// stops the game.
		Restart("wait 3", "click Continue", "wait 10");
		Assert.Equal(2, Game.GetUserStats().GetLevel());
		Assert.False(Shows("RateAppDialog"));
		Run("wait 10");
		Assert.Equal("Enjoying the game? Please rate it.", Label("RateAppDialog/message"));
		Assert.False(GameStateController.isGameRunning);
		Run("click RateAppDialog/NoBtn");
		Assert.False(Shows("RateAppDialog"));
		Assert.True(Shows("HUD") && GameStateController.isGameRunning);
		// Declining only hides it: after another interval it is back, and Yes opens the store and
		// ends the asking, even after a restart.
		Run("wait 20", "click RateAppDialog/YesBtn", "wait 25");
		Assert.Contains("OpenURL: https://store.example/app", log.ToString());
		Assert.False(Shows("RateAppDialog"));
		Restart("wait 3", "click Continue", "wait 25");
		Assert.False(Shows("RateAppDialog"));
	}

	[Fact]
	public void CoinShopShowsThePacksAndABuyAnsweredUnpaidAddsNothing()
	{
		// Turning on the sale for the pack priced 499 is what lights only the second sale tag
		// checked below.
		EditServerFile("metadata.json", "\"price\": 499, \"isSaleEnabled\": 0, \"saleVolume\": 0", "\"price\": 499, \"isSaleEnabled\": 1, \"saleVolume\": 50");
		StartPlaying();
		Run("click HUD/CoinShop", "wait 0.1");
		Assert.True(Shows("CoinShop") && !GameStateController.isGameRunning);
		Assert.Equal(new[] { "get 100\nDonuts", "get 550\nDonuts", "get 1200\nDonuts", "get 2600\nDonuts" },
			Enumerable.Range(0, 4).Select(i => Text("CoinShop/labels" + i)));
		Assert.Equal(new[] { "", "10%", "20%", "30%" }, Enumerable.Range(0, 4).Select(i => Label("CoinShop/tags" + i)));
		Assert.Equal(new[] { false, true, false, false }, Enumerable.Range(0, 4).Select(i => Find("CoinShop/saleTag" + i).GetComponent<UISprite>().enabled));
		Run("click CoinShop/coin-tab");
		Assert.True(Find("CoinShop/coinTab").activeSelf && !Find("CoinShop/spinTab").activeSelf);
		Assert.True(Find("CoinShop/coinTabEnabled").GetComponent<UISprite>().depth > Find("CoinShop/coinTabDisabled").GetComponent<UISprite>().depth);
		Assert.Equal("30", Label("CoinShop/coinCount"));

		// The purchase answers unpaid, so the processing dialog closes along with the shop and the
		// bank stays at 30.
		Run("click CoinShop/btn01", "wait 1");
		Assert.Contains("StoreKitHandler: PurchaseProduct com.example.bakerydozer.coins100 (not paid)", log.ToString());
		Assert.Equal("Processing your request.\nPlease wait...", Text("Dialog/msg"));
		Assert.False(Shows("Dialog") || Shows("CoinShop"));
		Assert.Equal(30, Game.GetCoins());
		Assert.Equal("30", Label("HUD/coinBank"));

		// Offline, the buy stops at a network error before any purchase request.
		Run("offline", "click HUD/CoinShop", "click CoinShop/btn02", "wait 1");
		Assert.Equal("Network Error! Please check your Internet connection and try again.", Label("Dialog/msg"));
		Assert.DoesNotContain("PurchaseProduct com.example.bakerydozer.coins550", log.ToString());
	}

	[Fact]
	public void FreeCoinsOffersVideoOfferWallShopAndPaysTheVideoReward()
	{
		EditServerFile("config.json", "\"vungleCoinPayout\": 5", "\"vungleCoinPayout\": 12");
		StartPlaying();
		Run("click HUD/FreeCoins");
		Assert.True(Shows("FreeCoins") && !GameStateController.isGameRunning);
		Run("click FreeCoins/SponsoredVideo");
		Assert.Equal("No video is currently available. Try again later.", Label("Dialog/msg"));
		Run("click Dialog/OkBtn", "click HUD/FreeCoins", "click FreeCoins/SponsoredApp");
		Assert.Contains("Tapjoy: ShowOfferWalls", log.ToString());
		Run("click FreeCoins/CoinShop");
		Assert.True(Shows("CoinShop") && !Shows("FreeCoins"));
		Run("click CoinShop/close-btn");

		int coins = Game.GetCoins();
		// The reward message, sent straight to the video button, pays the edited payout of 12 and
		// logs it for analytics.
		Run("send FreeCoins/SponsoredVideo RewardForVungle", "wait 0.5");
		Assert.Equal(coins + 12, Game.GetCoins());
		Assert.Equal("Congratulations! 12 donuts have been added to your Donut Bank.", Label("Dialog/msg"));
		Assert.Contains("Amplitude: logEvent Earn Free Coins {Free Coin Event=Vungle, No of Coins=12, App Type=android}", log.ToString());
	}

	[Fact]
	public void MenuTogglesStayAfterARestartAndOpenInfoAndSupport()
	{
		StartPlaying();
		Run("wait 3");
		AudioSource music = Find("Controllers/MusicController").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Run("click HUD/Menu");
		Assert.True(Shows("Menu") && !GameStateController.isGameRunning);
		// All three toggles are switched off, and the music stops at once.
		Run("click Menu/BtnMusic", "click Menu/BtnSFX", "click Menu/BtnPN", "wait 1");
		string[] toggles = { "musicBtn", "sfxBtn", "pushNotificationBtn" };
		Assert.All(toggles, t => Assert.True(!Find("Menu/" + t + "On").activeSelf && Find("Menu/" + t + "Off").activeSelf));
		Assert.False(music.isPlaying);

		Run("click Menu/BtnSpecialCoinInfo");
		Assert.True(Shows("Menu/InfoPanel"));
		Run("click InfoPanel/backBtn");
		Assert.False(Shows("Menu/InfoPanel"));
		Run("click Menu/support");
		string mail = log.ToString().Split('\n').Single(l => l.StartsWith("OpenURL: mailto:support@studio.example?subject=Donut%20Dozer%20%7C%20Feedback"));
		Assert.DoesNotContain(" ", mail.Trim().Substring("OpenURL: ".Length));
		Assert.False(Shows("Menu"));

		// The restart keeps the data folder, so the toggles come back off and the music stays
		// silent until switched on.
		Restart("wait 3", "click Continue", "wait 4");
		music = Find("Controllers/MusicController").GetComponent<AudioSource>();
		Assert.All(toggles, t => Assert.True(!Find("Menu/" + t + "On").activeSelf && Find("Menu/" + t + "Off").activeSelf));
		Assert.False(music.isPlaying);
		Run("click HUD/Menu", "click Menu/BtnMusic", "wait 0.1");
		Assert.True(Find("Menu/musicBtnOn").activeSelf && music.isPlaying);
	}

	[Fact]
	public void HudDrawerMovesWindowButtonsPauseAndLeaderboardComesFromLevel5()
	{
		StartPlaying();
		Transform drawer = Find("HUD/HudPanel").transform;
		float x = drawer.localPosition.x;
		UISprite background = Find("Controllers/HudPanel").GetComponent<HudPanel>().ExpandedBackground;
		// Starting the background behind everything proves that the auto-open later raised it to
		// depth 1.
		background.depth = -1;
		Run("click HUD/Expanded");
		// Expanding slides the drawer 90 units left; collapsing puts it back.
		Assert.Equal(x - 90, drawer.localPosition.x);
		// The ten-second auto-open leaves the open drawer's background in front.
		Run("wait 10");
		Assert.Equal(1, background.depth);
		Run("click HUD/Collapsed");
		Assert.Equal(x, drawer.localPosition.x);

		// Each HUD button opens its window in place of the HUD and pauses the game; the window's
		// close button resumes it.
		foreach (var (button, window) in new[] { ("FreeCoins", "FreeCoins"), ("Menu", "Menu"), ("CoinShop", "CoinShop"),
			("Prizes", "PrizeCabinet"), ("DailyChallenge", "DailyChallenge") })
		{
			Run("click HUD/" + button);
			Assert.True(Shows(window) && !Shows("HUD"), window);
			Assert.False(GameStateController.isGameRunning);
			Run("click " + window + "/close-btn");
			Assert.True(Shows("HUD") && GameStateController.isGameRunning, window);
		}

		GameObject leaderboard = Find("HUD/Leaderboard");
		// The service-ready message shows the leaderboard button only from level 5; below that
		// level the button stays hidden.
		Run("send TapHere serviceReadyHandler");
		Assert.False(leaderboard.activeSelf);
		Game.GetUserStats().SetLevel(5);
		Run("send TapHere serviceReadyHandler", "click HUD/Leaderboard");
		Assert.True(leaderboard.activeSelf);
		Assert.Contains("AGSLeaderboardsClient: ShowLeaderboardsOverlay", log.ToString());
	}
}
