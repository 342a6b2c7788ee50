// A stand-in for the game's server: the command line that starts it.
// Usage: GameServer [--url http://127.0.0.1:8085/] [--data DIR]; runs until it is stopped.
using System;
using System.Threading;

namespace GameServerStub
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string url = "http://127.0.0.1:8085/";
			string data = GameServer.DefaultDataFolder;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--url") url = args[i + 1];
				else if (args[i] == "--data") data = args[i + 1];
			}
			if (!url.EndsWith("/")) url += "/";
			var server = new GameServer(url, data) { Log = Console.Out };
			Console.WriteLine("Game server stand-in listening on " + url + " with data from " + server.DataFolder);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
