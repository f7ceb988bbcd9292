using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;

namespace Game.Tests.Jobs
{
	/// <summary>
	/// A job played as a person plays it: the host's loop on a fresh device (its own data folder)
	/// against the servers' stand-in. Derived test classes call Boot and Play.
	/// </summary>
	public abstract class HostSession : IDisposable
	{
		protected readonly Server.StandInServer server;
		protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-job-" + Guid.NewGuid().ToString("N"));
		protected readonly StringWriter output = new StringWriter();
		/// <summary>The exceptions the game logged.</summary>
		protected readonly System.Collections.Generic.List<string> exceptions = new System.Collections.Generic.List<string>();
		readonly Application.LogCallback onLog;

		protected HostSession()
		{
			onLog = (message, trace, type) => { if (type == LogType.Exception) lock (exceptions) exceptions.Add(message + trace); };
			Application.logMessageReceived += onLog;
			PlayerLoop.Reset();
			server = Server.StandInServer.StartOnFreePort();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.prefix.TrimEnd('/'));
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
			Restart();
		}

		public virtual void Dispose()
		{
			Application.logMessageReceived -= onLog;
			PlayerLoop.Reset();
			server.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
		}

		/// <summary>The program ends and starts again on the same device: what one process kept is gone.</summary>
		protected void Restart()
		{
			PlayerLoop.Reset();
			PreviewLabs.PlayerPrefs.Reload();
			ZennoVik.Libraries.ResourceInformationList.instance = null;
			// the game's plain C# singletons (Models.*: the Tower's launch mode, the games' rounds) lived in the process
			foreach (var type in typeof(Models.Main.Tower).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && (t.Namespace ?? "").StartsWith("Models")))
				type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, null);
		}

		/// <summary>Plays command lines as the host reads them (tap, drag, drop, key, wait, link).</summary>
		protected void Play(params string[] lines)
		{
			foreach (var line in lines) Player.Execute(line, output);
		}

		/// <summary>
		/// Runs simulated time in steps (a frame by default) until done, for at most that much real time (the
		/// servers' stand-in answers in real time); whether done.
		/// </summary>
		protected static bool Until(Func<bool> done, double realSeconds = 10, float step = 0)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (!done() && clock.Elapsed.TotalSeconds < realSeconds)
			{
				PlayerLoop.Run(step);
				System.Threading.Thread.Sleep(1);
			}
			return done();
		}

		/// <summary>The host line that follows a link of the game's own custom scheme in the page the web view shows.</summary>
		protected static string GameLink(string path)
		{
			return "link " + AndroidWebView.customScheme + ":///" + path;
		}

		/// <summary>From the program's start to the Tower.</summary>
		protected void StartToTower()
		{
			Player.Boot();
			Play("wait 6", "tap ButtonPlay", "wait 20");
			// the servers' stand-in answers in real time while frames run on simulated time: a slow answer delays the Tower
			if (Player.Find("ButtonSetting") == null && PlayerLoop.RunUntil(() => Player.Find("ButtonSetting") != null, 60)) Play("wait 3");
		}
	}
}
