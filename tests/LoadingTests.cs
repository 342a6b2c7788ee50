using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Loading and sync through the start and the server stand-in.</summary>
public class LoadingTests : HostTest
{
	[Fact]
	public void LaunchFetchesSavesAndOpensTheGame()
	{
		Start();
		var progress = new System.Collections.Generic.List<string>();
		// Bounded by 5 seconds of game time, so a launch that never reaches the HUD fails the
		// asserts instead of looping forever.
		while (!Run("screen").Contains("panel UI Root/Anchor/HUD") && Time.time < 5)
		{
			progress.Add(Label("Anchor/label"));
			Run("wait 0.05");
		}
		// Label returns null while the loading label is absent, so those samples count for
		// nothing.
		Assert.Contains(progress, p => p != null && p != "0%");
		foreach (string file in new[] { "config.txt", "metadata.txt", "game.txt" })
			Assert.StartsWith("{\"status\":2000", File.ReadAllText(Path.Combine(dataFolder, file)));
		Assert.Contains("SpawnTable", File.ReadAllText(Path.Combine(dataFolder, "config.txt")));
		// The server's Unix time, counted from 08:00 UTC on the epoch's day.
		long sinceEpoch = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 8 * 3600;
		// The 60-second window covers the time the launch takes before the value is stored.
		Assert.InRange(GameStateController.deltaServerTime, sinceEpoch - 60, sinceEpoch);
		Run("wait 1");
		Assert.Contains("panel UI Root/Anchor/WelcomePopup", Run("screen"));
	}

	[Fact]
	public void ANewerBuildShowsTheUpdatePopupAndNoGoesOn()
	{
		// 1.5.0 is above the build's 1.4.6, which raises the update popup before the HUD.
		EditServerFile("config.json", "\"buildVersion\": \"1.4.6\"", "\"buildVersion\": \"1.5.0\"");
		Start();
		Run("wait 5");
		string screen = Run("screen");
		Assert.Contains("panel UI Root/UpdatePopup", screen);
		Assert.DoesNotContain("HUD", screen);
		Run("click NoBtn", "wait 1");
		Assert.Contains("panel UI Root/Anchor/HUD", Run("screen"));
	}

	[Fact]
	public void UpdatePopupYesOpensTheStoreLinkAndQuits()
	{
		// "2.0" has fewer parts than 1.4.6 and still counts as newer.
		EditServerFile("config.json", "\"buildVersion\": \"1.4.6\"", "\"buildVersion\": \"2.0\"");
		Start();
		Run("wait 2", "click YesBtn");
		Assert.Contains("OpenURL: https://store.example/app", log.ToString());
		Assert.True(host.Quit);
		Assert.False(File.Exists(Path.Combine(dataFolder, "game.txt")) && Run("screen").Contains("HUD"));
	}

	[Fact]
	public void OfflineLaunchUsesTheLocalFiles()
	{
		StartPlaying();
		Game.IncrementCoins(12);
		Run("pause", "wait 1");
		// A fresh log keeps only what the offline launch sends; it must stay empty.
		server.Log = new StringWriter();
		Restart("offline", "wait 3");
		Assert.Equal("", server.Log.ToString());
		Assert.Contains("panel UI Root/Anchor/WelcomePopup", Run("screen"));
		// 30 saved coins + 12 = 42, read from the local files alone.
		Assert.Equal("42", Label("HUD/coinBank"));
	}

	[Fact]
	public void AFirstLaunchWhoseMetadataFailedFetchesItAtTheNextLaunch()
	{
		File.Move(Path.Combine(serverFolder, "metadata.json"), Path.Combine(serverFolder, "metadata.off"));
		Start();
		Run("wait 3");
		File.Move(Path.Combine(serverFolder, "metadata.off"), Path.Combine(serverFolder, "metadata.json"));
		// A failed metadata fetch leaves no metadata.txt, and the next launch fetches it again.
		Assert.False(File.Exists(Path.Combine(dataFolder, "metadata.txt")));
		Restart("wait 3");
		Assert.StartsWith("{\"status\":2000", File.ReadAllText(Path.Combine(dataFolder, "metadata.txt")));
		Assert.Contains("panel UI Root/Anchor/WelcomePopup", Run("screen"));
	}

	[Fact]
	public void TheSavedGameFollowsTheDeviceToANewId()
	{
		StartPlaying();
		Game.IncrementCoins(12);
		Run("pause", "wait 1");
		// A new device id must still load the game saved under the old one, on this launch and the
		// next.
		File.WriteAllText(Path.Combine(dataFolder, "device-id"), "new-id");
		Restart("wait 3", "click Continue", "wait 1");
		Assert.Equal(42, Game.GetCoins());
		Run("pause", "wait 1");
		Restart("wait 3", "click Continue", "wait 1");
		Assert.Equal(42, Game.GetCoins());
	}

	[Fact]
	public void SavedGameReachesTheServerAndPendingPurchasesStayPending()
	{
		Directory.CreateDirectory(dataFolder);
		File.WriteAllText(Path.Combine(dataFolder, "inapp.txt"),
			"[{\"productIdentifier\": \"pack.coins100\",\"transactionId\": \"t-1\",\"base64EncodedTransactionReceipt\": \"cmVjZWlwdA==\",\"rewardAmount\": 100}]");
		StartPlaying();
		server.Log = new StringWriter();
		Game.IncrementCoins(5);
		GameObject.Find("NetworkHandler").GetComponent<NetworkHandler>().SaveGameStateRequest(Utility.PrepareGameState());
		// Long enough for the save upload and the purchase check to reach the server.
		Run("wait 21");
		string answer = server.Answer("{\"method\":\"getGameStats\",\"deviceId\":\"" + Utility.GetDeviceId() + "\"}");
		// 30 + 5 = 35 on the server.
		Assert.Contains("\"coins\":35", answer);
		Assert.Contains("verifyInAppPurchase", server.Log.ToString());
		// The purchase is still pending after the check and stays recorded.
		Assert.True(MetaDataController.transactionHash.ContainsKey("pack.coins100"));
		Assert.Equal(35, Game.GetCoins());
	}

	[Fact]
	public void TheStartDropsACoinOnTheTable()
	{
		StartPlaying();
		Assert.Equal("30", Label("HUD/coinBank"));
		Assert.Equal("level : 1", Label("HUD/level"));
		Run("tap 0 -4", "wait 1");
		Assert.Contains("item Coins coin (0.00, 0.60, -4.00)", Run("screen"));
		// Each dropped coin comes out of the bank: 30 becomes 29.
		Assert.Equal("29", Label("HUD/coinBank"));
	}
}
