// A stand-in for the game's server: the command line that starts it.
// Usage: GameServer [--url http://127.0.0.1:8085/] [--data DIR]; runs until standard input closes
// or the process is killed.
using System;
using System.IO;
using System.Threading;

namespace GameServerStub
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string url = "http://127.0.0.1:8085/";
            string data = GameServer.DefaultDataFolder;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--url" && i + 1 < args.Length) url = args[++i];
                else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--url URL] [--data DIR]");
                    return 2;
                }
            }
            if (!url.EndsWith("/")) url += "/";
            var server = new GameServer(url, data) { Log = Console.Out };
            Console.WriteLine("Game server stand-in listening on " + url + " with data from " + server.DataFolder);
            // A standard input of /dev/null (a detached start) never closes, so then it runs until killed.
            if (StdinIsDevNull()) Thread.Sleep(Timeout.Infinite);
            while (Console.In.ReadLine() != null) { }
            server.Stop();
            return 0;
        }

        static bool StdinIsDevNull()
        {
            try { return new FileInfo("/proc/self/fd/0").LinkTarget == "/dev/null"; }
            catch (Exception) { return false; }
        }
    }
}
