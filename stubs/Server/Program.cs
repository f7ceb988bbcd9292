// The servers' stand-in, started by itself: `dotnet run --project stubs/Server [-- --port N] [--data DIR]`.
// Address: --port N (http://127.0.0.1:N/), else GAME_SERVER_URL, else http://127.0.0.1:5080/.
// Data folder: --data DIR, else GAME_SERVER_DATA, else the data files shipped beside it.
using System;
using System.Threading;

namespace Server {
	public static class Program {
		public static int Main(string[] args) {
			var prefix = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(prefix)) prefix = "http://127.0.0.1:5080/";
			var dataDir = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out var port)) prefix = "http://127.0.0.1:" + port + "/";
				else if (args[i] == "--data" && i + 1 < args.Length) dataDir = args[i + 1];
				else {
					Console.Error.WriteLine("usage: Server [--port N] [--data DIR]");
					return 2;
				}
				i++;
			}
			var server = new StandInServer();
			server.Start(prefix, dataDir);
			Console.WriteLine("Server stand-in on " + server.prefix + " with data from " + server.dataDir + " (Ctrl+C stops it)");
			var stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
			stop.Wait();
			server.Stop();
			return 0;
		}
	}
}
