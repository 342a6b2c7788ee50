// The start: the console program that does Unity's part. Settings: --server URL (sets
// Constants.BASE_URL) and --data DIR (the data folder); then one command a line on standard input.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string server = "http://127.0.0.1:8085", data = "data";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--server") server = args[i + 1];
			else if (args[i] == "--data") data = args[i + 1];
		}
		var host = new GameHost(server, data);
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null)
		{
			string output = host.Command(line);
			if (output.Length > 0) Console.Write(output);
		}
		return 0;
	}
}
