using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Game.Tests.Game
{
	/// <summary>
	/// A test's own HTTP answerer: while it lives, GAME_SERVER_URL points the game's requests at
	/// it; each request gets the answer for the first path fragment it contains.
	/// </summary>
	public sealed class LocalServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly string serverBefore = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		public readonly Dictionary<string, string> answers = new Dictionary<string, string>();
		public readonly List<string> requests = new List<string>();

		public LocalServer()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(prefix);
			listener.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", prefix);
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			try {
				while (true) {
					var context = listener.GetContext();
					var path = context.Request.Url.PathAndQuery;
					string answer = null;
					lock (requests) {
						requests.Add(path);
						foreach (var pair in answers) if (path.Contains(pair.Key)) { answer = pair.Value; break; }
					}
					if (answer == null) context.Response.StatusCode = 404;
					var body = Encoding.UTF8.GetBytes(answer ?? "");
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
			} catch (Exception) {
				// Stopped.
			}
		}

		/// <summary>Answers arrive on other threads, so frames run in real time until done.</summary>
		public static bool RunUntil(Func<bool> done, double seconds = 10)
		{
			var deadline = DateTime.UtcNow.AddSeconds(seconds);
			while (!done() && DateTime.UtcNow < deadline) {
				PlayerLoop.RunFrame();
				Thread.Sleep(2);
			}
			return done();
		}

		public void Dispose()
		{
			listener.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverBefore);
		}
	}
}
