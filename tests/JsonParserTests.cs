/*
 * These tests feed hand-built server responses to JsonParser's three parse methods and read back
 * the singleton controllers those methods fill. Config nests its rate-app and spawn settings as
 * JSON strings inside the outer object, and the tests expect them to be read that way. In the
 * game-state test the HUD is built first and one frame is run; then the probability table, the
 * metadata and the game state are parsed in that order, since the prize reward and level data it
 * checks come from the metadata. The last test sends three bad inputs and expects one
 * notification.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class JsonParserTests : EngineTest
{
	/// <summary>
	/// Local dates in the challenge date format; they are computed once, when the class loads.
	/// </summary>
	static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");
	static readonly string Yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");

	/// <summary>JSON written with ' for ", to keep the literals short.</summary>
	static string J(string text) { return text.Replace('\'', '"'); }

	/// <summary>A JSON string holding the given text, as the server sends nested settings.</summary>
	static string Q(string text) { return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }

	/// <summary>
	/// Builds a successful config response whose rateApp and SpawnTable values are JSON text
	/// wrapped as strings by Q.
	/// </summary>
	static string Config()
	{
		string spawn = J("{'SpawnProbability':{'singleCoin':{'spawnProbability':10,'prizeRewardProbability':50},"
			+ "'doubleCoin':{'spawnProbability':20,'prizeRewardProbability':40},'TripleCoin':{'spawnProbability':30,'prizeRewardProbability':30},"
			+ "'CoinAttack':{'spawnProbability':100,'prizeRewardProbability':20}},"
			+ "'PrizeSpawnProbability':{'Prize1':5,'Prize10':7},'coinSpawnProbability':{'SilverCoin':20,'KiipCoin':3}}");
		// rateAppLevel 1 is read back through GetRateAppModal.
		string rateApp = J("{'rateAppMessage':'Rate us','rateAppLevel':1,'timeInterval':300,'isEnabled':1}");
		// The tajoyAdInterval value of 90 is read back through GetTapjoyAdInterval.
		return J("{'status':2000,'data':{'onlineCoinRegenInterval':45,'vungleCoinPayout':8,'tajoyAdInterval':90,'rateApp':")
			+ Q(rateApp) + J(",'SpawnTable':") + Q(spawn) + "}}";
	}

	/// <summary>
	/// Builds a metadata response with item entries of types 1 to 6. Extra packs use display orders
	/// 2 to morePacks+1, so morePacks 9 gives orders 2 to 10 and eleven packs in all. taskIds is
	/// passed as text inside a string, so a broken list breaks only the challenge.
	/// </summary>
	static string MetaData(string taskIds = "[1,2]", int morePacks = 0)
	{
		// Each extra pack ends in a comma because the challenge entries follow it.
		string packs = string.Concat(Enumerable.Range(2, morePacks).Select(i => J("{'type':4,'productIdentifier':'pack.more" + i + "','rewardAmount':1,'displayOrder':" + i + "},")));
		return J("{'status':2000,'data':{'categories':{'1':'coins'},'items':["
			+ "{'type':1,'itemId':1,'itemType':1,'subType':0,'xp':1,'coinValue':1,'prefabName':'coin'},"
			+ "{'type':3,'itemId':102,'itemType':2,'subType':0,'xp':2,'coinValue':2,'name':'Silver Coin'},"
			+ "{'type':2,'itemId':11,'itemType':101,'subType':1,'rewardType':0,'rewardAmount':100,'name':'Prize 1 Red'},"
			+ "{'type':4,'productIdentifier':'pack.coins100','rewardAmount':100,'isSaleEnabled':0,'displayOrder':0},"
			+ "{'type':4,'productIdentifier':'pack.coins550','rewardAmount':550,'isSaleEnabled':1,'saleVolume':50,'displayOrder':1}," + packs
			+ "{'type':5,'date':'" + Today + "','taskIds':'" + taskIds + "','rewardAmount':50,'description':'Two tasks'},"
			+ "{'type':5,'date':'" + Yesterday + "','taskIds':'[1]','rewardAmount':9,'description':'Old'},"
			+ "{'type':6,'itemId':1,'name':'Coins','taskType':1,'taskItem':0,'itemQuantity':20,'taskImagePath':'0'},"
			+ "{'type':6,'itemId':2,'name':'Silver','taskType':2,'taskItem':2,'itemQuantity':2,'taskImagePath':'1'}]}}");
	}

	/// <summary>
	/// A saved player at level 6 with one prize and today's challenge, where task 1 has 4 items
	/// collected.
	/// </summary>
	static string GameState()
	{
		return J("{'status':2000,'data':{'player':{"
			+ "'userStats':{'coins':1234,'xp':700,'level':6,'wallCoinCount':2,'shakePoints':12},"
			+ "'prizes':[{'prizeId':11,'name':'Prize 1 Red','sellPrice':10,'type':101,'subType':1,'count':3}],'tableState':[],"
			+ "'currentLevelMetaData':{'requiredXP':900,'levelNo':6,'rewardType':'2,0','maxCoinsDrop':4,'regenLimit':40},"
			+ "'previousLevelMetaData':{'requiredXP':600,'levelNo':5,'rewardType':'3,0','maxCoinsDrop':4,'regenLimit':38},"
			+ "'dailyChallenge':{'challengeDate':'" + Today + "','isChallengeCompleted':0,"
			+ "'tasks':[{'taskId':1,'collectedQuantity':4,'isTaskCompleted':0}]}}}}");
	}

	/// <summary>The camera as the game scene holds it: HUDScript with a widget child per field.</summary>
	static HUDScript NewHud()
	{
		// Tagged MainCamera so that code looking the camera up by tag finds this object.
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		HUDScript hud = camera.AddComponent<HUDScript>();
		foreach (var field in typeof(HUDScript).GetFields())
		{
			// A widget field has a type whose name starts with "UI" and that has no namespace; it
			// gets that component on its child object.
			bool widget = field.FieldType.Name.StartsWith("UI") && field.FieldType.Namespace == null;
			// Fields that are neither widgets nor GameObjects are left unset.
			if (!widget && field.FieldType != typeof(GameObject)) continue;
			GameObject child = new GameObject(field.Name);
			child.transform.parent = camera.transform;
			// GameObject fields receive the bare child object instead of a component.
			field.SetValue(hud, widget ? child.AddComponent(field.FieldType) : child);
		}
		hud.WallBtn.gameObject.AddComponent<Collider>();
		hud.LeftPanel.AddComponent<UIAnchor>();
		return hud;
	}

	[Fact]
	public void ParseProbabilityTableSetsOddsAndSettings()
	{
		new JsonParser().ParseProbabilityTable(Config());

		ProbabilityController odds = ProbabilityController.GetProbabilityController();
		// Type ids as the asserts use them: singleCoin is 1, doubleCoin is 2 and CoinAttack is 7.
		Assert.Equal(10, odds.GetProbabilityType(1).GetSpawnProbability());
		Assert.Equal(40, odds.GetProbabilityType(2).GetPrizeRewardProbability());
		Assert.Equal(20, odds.GetProbabilityType(7).GetPrizeRewardProbability());
		// PrizeN fills slot N-1 of a ten-slot array, and prizes not listed stay 0.
		Assert.Equal(new[] { 5, 0, 0, 0, 0, 0, 0, 0, 0, 7 }, odds.GetPrizeSpawnProbabilities());
		Assert.Equal(20, odds.GetProbability().GetSilverCoin());
		Assert.Equal(3, odds.GetProbability().GetKiipCoin());

		GameStateController game = GameStateController.GetGameStateController();
		Assert.Equal(45, game.GetOnlineCoinRegenInterval());
		// The config has no entry for this interval, so 3600 comes from elsewhere in the game.
		Assert.Equal(3600, game.GetOfflinePrizeRedeemMsgInterval());
		Assert.Equal(8, game.GetVungleCoinPayout());
		Assert.Equal(1, game.GetRateAppModal().GetRateAppLevel());
		Assert.Equal(90, MetaDataController.GetMetaDataController().GetConfig().GetTapjoyAdInterval());
	}

	[Fact]
	public void ParseMetaDataFillsTheCatalogueAndTodaysChallenge()
	{
		// Eleven in-app packs: the store gets an id for each.
		new JsonParser().ParseMetaData(MetaData(morePacks: 9));

		MetaDataController meta = MetaDataController.GetMetaDataController();
		// The pack with display order 10 gets the store prefix in front of its productIdentifier.
		Assert.Equal("com.example.bakerydozer.more10", meta.GetProductIdForDisplayOrder(10));
		Assert.Equal(1, meta.GetTableItem("1,0").GetCoinValue());
		Assert.Equal(2, meta.GetSpecialCoinItem("2,0").GetXpValue());
		Assert.Equal(100, meta.GetPrizeItem("101,1").GetRewardAmount());
		Assert.Equal("com.example.bakerydozer.coins100", meta.GetProductIdForDisplayOrder(0));
		// The sale-enabled pack gets its saleVolume 50 added to its id, giving coins55050.
		Assert.Equal("com.example.bakerydozer.coins55050", meta.GetProductIdForDisplayOrder(1));
		Assert.Equal(550, meta.GetCoins("com.example.bakerydozer.coins55050"));
		Assert.True(meta.isDailyChallengeAvailableForDate(Today));
		// Only today's challenge is kept; yesterday's entry is not available.
		Assert.False(meta.isDailyChallengeAvailableForDate(Yesterday));

		DailyChallenge challenge = DailyChallengeController.GetDailyChallengeController().GetDailyChallenge();
		Assert.Equal(Today, challenge.GetChallengeDate());
		var tasks = challenge.GetTaskRecord();
		// The keys come from parsing today's taskIds text "[1,2]".
		Assert.Equal(new[] { 1, 2 }, tasks.Keys.Cast<int>().OrderBy(k => k));
		// 20 is the itemQuantity of the type 6 entry with itemId 1.
		Assert.Equal(20, ((DailyChallengeTask)tasks[1]).GetItemQuantity());
	}

	[Fact]
	public void ParseGameStateRestoresThePlayerAndTheHud()
	{
		HUDScript hud = NewHud();
		// One frame lets the camera's scripts start before parsing writes to the HUD labels.
		Engine.Frame(0.02f); // the scene's scripts have started
		JsonParser parser = new JsonParser();
		parser.ParseProbabilityTable(Config());
		parser.ParseMetaData(MetaData());
		parser.ParseGameState(GameState());

		GameStateController game = GameStateController.GetGameStateController();
		Assert.Equal(1234, game.GetUserStats().GetCoins());
		Assert.Equal(6, game.GetUserStats().GetLevel());
		Assert.Equal(40, game.GetCurrentLevelMetaData().GetRegenLimit());
		// The regen limit follows the current level's regenLimit of 40, not the previous level's
		// 38.
		Assert.Equal(40, game.GetCoinRegenLimit());
		PrizeItem prize = game.GetPrizeItem("101,1");
		Assert.Equal(3, prize.GetCount());
		// The saved prize has no reward amount; the 100 comes from the metadata item "101,1".
		Assert.Equal(100, prize.GetRewardAmount());
		// The previous level is stored in the metadata controller under its level number, 5.
		Assert.Equal(600, MetaDataController.GetMetaDataController().GetLevelMetaData(5).GetRequiredXp());
		var task = (DailyChallengeTask)DailyChallengeController.GetDailyChallengeController().GetDailyChallenge().GetTaskRecord()[1];
		Assert.Equal(4, task.GetCollectedQuantity());

		Assert.Equal("1234", hud.coinBank.text);
		// XP is shown against the current level's requiredXP: 700 of 900.
		Assert.Equal("700/900", hud.xp.text);
		Assert.Equal("level : 6", hud.level.text);
		Assert.Equal("2", hud.wallcount.text);
	}

	[Fact]
	public void AParseErrorPostsShowContentsNotAvailableOnce()
	{
		Recorder observer = NewRecorder();
		NotificationCenter.DefaultCenter().AddObserver(observer, "ShowContentsNotAvailable");
		JsonParser parser = new JsonParser();
		// An unclosed taskIds list, an empty object and text that is not JSON are parsed in turn.
		parser.ParseMetaData(MetaData(taskIds: "[1,2"));
		parser.ParseProbabilityTable("{}");
		parser.ParseGameState("not json");

		Notification n = Assert.Single(observer.notes);
		// The notification's data is the player-facing error message.
		Assert.Equal(StringConstants.OOPS_UNABLE_TO_LOAD_GAME, n.data);
	}
}
