using System.IO;
using System.Linq;
using Game.Tests.Jobs;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests.Start
{
	/// <summary>The start as a person plays it: the host's loop against the servers' stand-in.</summary>
	public class StartTests : HostSession
	{
		[Fact]
		public void SplashTitleDownloadTowerThenEscapeAsksToQuit()
		{
			Player.Boot();
			Play("wait 6");
			Assert.NotNull(Player.Find("ButtonPlay"));

			Play("tap ButtonPlay", "wait 20");
			// Registered, asked the licence server (refused: unpaid), fetched the newer Tower bundle.
			Assert.Contains(server.requestLog, x => x.Contains("/user/device/register"));
			Assert.Contains(server.requestLog, x => x.Contains("/get/verify"));
			Assert.False(DAO.Prefs.Purchasing.IsValidStatus());
			Assert.Contains(server.requestLog, x => x.Contains("spritesheets@common@newarrival@parts01.png.unity3d"));
			Assert.NotEmpty(Directory.GetFiles(dataPath, "*.unity3d", SearchOption.AllDirectories));
			// The Tower with its floors, the purchase and free buttons of an unpaid player, and the banners.
			foreach (var button in new[] { "ButtonCake", "ButtonIce", "ButtonCookie", "ButtonLunchPlate", "ButtonMovie", "ButtonPurchase", "ButtonFree" })
			{
				Assert.NotNull(Player.Find(button));
			}
			Assert.Contains(server.requestLog, x => x.Contains("/images/applink_"));

			// Escape asks to quit, and yes quits.
			Play("key escape", "wait 2", "tap おわる");
			Assert.True(PlayerLoop.quitRequested);
		}

		[Fact]
		public void SecondStartSkipsTheBundlesItHas()
		{
			StartToTower();
			var fetched = server.requestLog.Count(x => x.Contains(".unity3d"));
			Assert.True(fetched > 0);

			Restart();
			StartToTower();
			Assert.NotNull(Player.Find("ButtonCake"));
			Assert.Equal(fetched, server.requestLog.Count(x => x.Contains(".unity3d")));
		}
	}
}
