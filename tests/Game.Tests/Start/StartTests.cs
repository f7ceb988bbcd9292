using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests.Start
{
	/// <summary>The start as a person plays it: the host's loop against the servers' stand-in.</summary>
	public class StartTests : IDisposable
	{
		private readonly Server.StandInServer _server;
		private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-start-" + Guid.NewGuid().ToString("N"));
		private readonly StringWriter _output = new StringWriter();

		public StartTests()
		{
			PlayerLoop.Reset();
			_server = Server.StandInServer.StartOnFreePort();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", _server.prefix.TrimEnd('/'));
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", _dataPath);
			PreviewLabs.PlayerPrefs.Reload();
			ZennoVik.Libraries.ResourceInformationList.instance = null;
		}

		public void Dispose()
		{
			PlayerLoop.Reset();
			_server.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
		}

		private void Play(params string[] lines)
		{
			foreach (var line in lines) Player.Execute(line, _output);
		}

		[Fact]
		public void SplashTitleDownloadTowerThenEscapeAsksToQuit()
		{
			Player.Boot();
			Play("wait 6");
			Assert.NotNull(Player.Find("ButtonPlay"));

			Play("tap ButtonPlay", "wait 20");
			// Registered, asked the licence server (refused: unpaid), fetched the newer Tower bundle.
			Assert.Contains(_server.requestLog, x => x.Contains("/user/device/register"));
			Assert.Contains(_server.requestLog, x => x.Contains("/get/verify"));
			Assert.False(DAO.Prefs.Purchasing.IsValidStatus());
			Assert.Contains(_server.requestLog, x => x.Contains("spritesheets@common@newarrival@parts01.png.unity3d"));
			Assert.NotEmpty(Directory.GetFiles(_dataPath, "*.unity3d", SearchOption.AllDirectories));
			// The Tower with its floors, the purchase and free buttons of an unpaid player, and the banners.
			foreach (var button in new[] { "ButtonCake", "ButtonIce", "ButtonCookie", "ButtonLunchPlate", "ButtonMovie", "ButtonPurchase", "ButtonFree" })
			{
				Assert.NotNull(Player.Find(button));
			}
			Assert.Contains(_server.requestLog, x => x.Contains("/images/applink_"));

			// Escape asks to quit, and yes quits.
			Play("key escape", "wait 2", "tap おわる");
			Assert.True(PlayerLoop.quitRequested);
		}

		[Fact]
		public void SecondStartSkipsTheBundlesItHas()
		{
			Player.Boot();
			Play("wait 6", "tap ButtonPlay", "wait 20");
			var fetched = _server.requestLog.Count(x => x.Contains(".unity3d"));
			Assert.True(fetched > 0);

			// The program starts again on the same device.
			PlayerLoop.Reset();
			PreviewLabs.PlayerPrefs.Reload();
			ZennoVik.Libraries.ResourceInformationList.instance = null;
			Player.Boot();
			Play("wait 6", "tap ButtonPlay", "wait 20");
			Assert.NotNull(Player.Find("ButtonCake"));
			Assert.Equal(fetched, _server.requestLog.Count(x => x.Contains(".unity3d")));
		}
	}
}
