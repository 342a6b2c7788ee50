using System;
using System.Globalization;
using System.Linq;
using Xunit;

public class JsonTests : EngineTest
{
	// A saved game as Utility.PrepareGameState writes it (compact, keys in its order), with a
	// name that needs escapes.
	const string SavedGame =
		"{\"player\":{\"dailyChallenge\":{\"challengeDate\":\"2024-05-01\",\"isChallengeCompleted\":0,\"tasks\":[{\"taskId\":1,\"collectedQuantity\":4,\"isTaskCompleted\":0}]}," +
		"\"userStats\":{\"coins\":120,\"xp\":35,\"level\":2,\"lastLoadTime\":1714550000,\"shakePoints\":12.5,\"slotCards\":0,\"btcdDollars\":0,\"wallCoinCount\":1," +
		"\"deltaSideWallTime\":0,\"deltaCoinsOnGiant\":0,\"deltaCoinsOnShower\":0,\"basicToSilverRate\":0}," +
		"\"prizes\":[{\"prizeId\":11,\"name\":\"Prize \\\"1\\\" \\\\ Red\\n\u00e9\",\"sellPrice\":10,\"type\":101,\"subType\":1,\"count\":3}]," +
		"\"tableState\":[{\"px\":-1.25,\"py\":0.5,\"pz\":3,\"rx\":0,\"ry\":90,\"rz\":0,\"type\":1,\"itemType\":1,\"subType\":0,\"itemId\":1}]," +
		"\"currentLevelMetaData\":{},\"previousLevelMetaData\":{},\"deviceId\":\"dev-1\",\"gameId\":\"\",\"adId\":\"\"}}";

	[Fact]
	public void SavedGameReadsAndStringifiesBackUnchanged()
	{
		json game = json.fromString(SavedGame);
		json player = game._get("player");
		Assert.Equal("120", player._get("userStats")._get("coins").toString());
		Assert.Equal("Prize \"1\" \\ Red\n\u00e9", player._get("prizes")._get(0)._get("name").toString());
		Assert.Equal(-1.25, player._get("tableState")._get(0)._get("px").number_value);
		Assert.Equal(SavedGame, game.stringify());

		// Where the device's culture writes a decimal comma, numbers still print as JSON.
		CultureInfo culture = CultureInfo.CurrentCulture;
		var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		CultureInfo.CurrentCulture = comma;
		try { Assert.Equal(SavedGame, game.stringify()); }
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void PrepareGameStateReturnsTheSavedGameWhenTheCoinJumpIsUnrealistic()
	{
		// Saved with its hash as the game saves it; 2000+ coins more than saved makes
		// PrepareGameState give back the saved game it parsed.
		Utility.SaveGameLocally(SavedGame);
		GameStateController.GetGameStateController().GetUserStats().SetCoins(120 + 2001);
		Assert.Equal(SavedGame, Utility.PrepareGameState().stringify());

		// Without a saved game to compare with, it gives the current state.
		System.IO.File.Delete(Utility.GetDocumentPath("game.txt"));
		GameState state = new GameState();
		state.SetCurrentLevelMetaData(new Level());
		state.GetUserStats().SetCoins(2121);
		GameStateController.GetGameStateController().SetGameState(state);
		Assert.Equal(2121, Utility.PrepareGameState()._get("player")._get("userStats")._get("coins").number_value);
	}

	[Fact]
	public void PrepareGameStateThrowsOnAMalformedSavedGame()
	{
		Utility.SaveGameLocally(SavedGame.Substring(0, SavedGame.Length - 1));
		GameStateController.GetGameStateController().GetUserStats().SetCoins(120 + 2001);
		Assert.ThrowsAny<Exception>(() => Utility.PrepareGameState());
	}

	[Fact]
	public void TaskIdsReadAsParseDailyChallengeReadsThem()
	{
		json ids = json.fromString("[1, 2 ,3]");
		Assert.Equal(new[] { 1, 2, 3 }, ids.values.Select(v => int.Parse(v.toString())));
		Assert.Equal("[1,2,3]", ids.stringify());
	}

	[Theory]
	[InlineData("[1,2")]
	[InlineData("[1,,2]")]
	[InlineData("{\"a\":1}x")]
	[InlineData("{a:1}")]
	[InlineData("\"open")]
	[InlineData("")]
	public void MalformedTextThrows(string text)
	{
		Assert.ThrowsAny<Exception>(() => json.fromString(text));
	}
}
