using System;
using System.IO;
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

		protected HostSession()
		{
			PlayerLoop.Reset();
			server = Server.StandInServer.StartOnFreePort();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.prefix.TrimEnd('/'));
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
			Restart();
		}

		public virtual void Dispose()
		{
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
		}

		/// <summary>Plays command lines as the host reads them (tap, drag, drop, key, wait, link).</summary>
		protected void Play(params string[] lines)
		{
			foreach (var line in lines) Player.Execute(line, output);
		}

		/// <summary>From the program's start to the Tower, as job 1 goes.</summary>
		protected void StartToTower()
		{
			Player.Boot();
			Play("wait 6", "tap ButtonPlay", "wait 20");
		}
	}
}
