/*
 * Drives the parents' settings screen, reached from the Tower, through the host's simulated
 * player. Each test starts with StartToSettings, then plays taps, keys and waits. It checks scene
 * objects, saved prefs, the test server's records and the URLs the app asked to open. Shows and
 * ShowsAnnouncement keep running frames until an object appears. Star turns the gate's current
 * colour into a tap command, so tests can feed right or wrong taps without knowing where each star
 * is placed.
 */
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using StarGate = ZennoVik.UI.ChildLock.Container;

namespace Game.Tests.Jobs
{
	/// <summary>The parents' side from the Tower's settings button.</summary>
	public class SettingsTests : HostSession
	{
		/// <summary>
		/// Opened first by the star gate and by the more-apps button. STORE_URL follows, and tests
		/// compare both in that order.
		/// </summary>
		const string APP_URL = "tv.zennovik.app.PretendLand:";
		const string STORE_URL = "https://play.google.com/store/apps/details?id=tv.zennovik.app.PretendLand";

		// Child lock A lets the parent straight through on Android (no ribbons to tap).
		void StartToSettings()
		{
			StartToTower();
			Play("tap ButtonSetting");
			// Checked right after the tap: no ribbon button means the lock asked nothing.
			// ButtonInformation appearing proves the settings screen opened.
			Assert.Null(Player.Find("ButtonRibbon"));
			Assert.True(Shows("ButtonInformation"));
			// Lets the settings screen finish opening before a test taps further.
			Play("wait 3");
		}

		// The star gate's stars in `show` order: "ButtonStar#i" taps the right one or a wrong one.
		string Star(bool right)
		{
			// The result is a position in this sorted list. With colours red, blue, green and the
			// gate asking for blue, right gives "#1" and wrong gives "#0", the first non-matching
			// star.
			var stars = Object.FindObjectsOfType<ZennoVik.UI.ChildLock.ButtonStar>().OrderBy(s => s.index).ToList();
			return "tap ButtonStar#" + stars.FindIndex(s => (s.starColor == StarGate.instance.starColor) == right);
		}

		// The servers' stand-in answers in real time while frames run on simulated time: run frames until NAME shows.
		static bool Shows(string name)
		{
			// Gives false once 10 simulated seconds pass without the object; callers assert on it.
			return PlayerLoop.RunUntil(() => Player.Find(name) != null, 10);
		}

		// The announcement with its picture loaded.
		static bool ShowsAnnouncement()
		{
			return PlayerLoop.RunUntil(() => {
				var image = Player.Find("DialogImage");
				// Waiting for a non-null texture waits for the picture's download, not only for
				// the dialog.
				return image != null && image.GetComponent<UnityEngine.UI.RawImage>() != null && image.GetComponent<UnityEngine.UI.RawImage>().texture != null;
			}, 10);
		}

		[Fact]
		public void SettingsShowsItsButtonsCustomerNumberAndPurchase_EscapeAndHomeReturnToTower()
		{
			StartToSettings();
			foreach (var button in new[] { "ButtonChildTimer", "ButtonSearchMovie", "ButtonManual", "ButtonTerms", "ButtonAsct", "ButtonContact", "ButtonAppIconLarge", "ButtonHome", "ButtonPurchase" })
			{
				Assert.NotNull(Player.Find(button));
			}
			Assert.Null(Player.Find("ButtonRestore"));
			// Exactly one device registered during boot, and its ID is the number the screen must
			// show.
			var deviceId = server.registeredDevices.Values.Single();
			Assert.NotNull(Player.Find("お客様番号：" + deviceId));

			// Escape must leave settings just as ButtonHome does below; ButtonCake proves the
			// Tower is back.
			Play("key escape", "wait 5");
			Assert.Null(Player.Find("ButtonInformation"));
			Assert.NotNull(Player.Find("ButtonCake"));

			Play("tap ButtonSetting", "wait 5", "tap ButtonHome", "wait 5");
			Assert.Null(Player.Find("ButtonInformation"));
			Assert.NotNull(Player.Find("ButtonCake"));
		}

		[Fact]
		public void InformationShowsTheAnnouncement_ItsTapOpensTheLinkBehindTheStarGate()
		{
			StartToSettings();
			Play("tap ButtonInformation");
			Assert.True(ShowsAnnouncement());
			var image = Player.Find("DialogImage").GetComponent<UnityEngine.UI.RawImage>();
			// The loaded texture is named after the address it came from, so this checks which
			// picture was fetched.
			Assert.Equal(server.prefix + "images/announcement_01.png", image.texture.name);

			Play("tap DialogImage", "wait 2");
			Assert.NotNull(Player.Find("TextColor"));
			// Three right taps pass the gate, which opens the app scheme and then the store page.
			Play(Star(true), Star(true), Star(true), "wait 3");
			Assert.Null(Player.Find("TextColor"));
			Assert.Equal(new[] { APP_URL, STORE_URL }, Application.openedURLs);
		}

		[Fact]
		public void StarGate_WrongTapRestartsTheCount_CloseAndEscapeLeaveLocked()
		{
			StartToSettings();
			Play("tap ButtonInformation");
			Assert.True(ShowsAnnouncement());
			Play("tap DialogImage", "wait 2");
			// The wrong tap restarts the count, so right, wrong, right, right leaves 2 and the
			// gate stays.
			Play(Star(true), Star(false), Star(true), Star(true), "wait 2");
			Assert.Equal(2, StarGate.instance.correctCount);
			Assert.NotNull(Player.Find("TextColor"));

			// Close: the gate goes, the announcement can be tapped again.
			Play("tap ButtonClose", "wait 1");
			Assert.Null(Player.Find("TextColor"));
			Play("tap DialogImage", "wait 2");
			Assert.NotNull(Player.Find("TextColor"));
			// One right tap, then escape: the gate closes without opening anything and the
			// announcement stays.
			Play(Star(true), "key escape", "wait 2");
			Assert.Null(Player.Find("TextColor"));
			Assert.NotNull(Player.Find("DialogImage"));
			Assert.Empty(Application.openedURLs);
		}

		[Fact]
		public void NoAnnouncementShowsNothing_AFailedRequestShowsTheError()
		{
			StartToSettings();
			// Copies the server data to a new folder and empties its announcement list. The
			// restart keeps the same prefix, so the game's server address stays valid.
			var data = Directory.CreateDirectory(Path.Combine(dataPath, "server-data")).FullName;
			foreach (var file in Directory.GetFiles(server.dataDir)) File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
			File.WriteAllText(Path.Combine(data, "announcements.json"), "{ \"announcement_list\": [] }");
			server.Stop();
			server.Start(server.prefix, data);
			Play("tap ButtonInformation");
			Assert.True(Shows("いまはおしらせがありません。"));
			// The message clears itself within these 4 seconds.
			Play("wait 4");
			Assert.Null(Player.Find("いまはおしらせがありません。"));

			// With the server stopped, the next request fails and the error message shows instead.
			server.Stop();
			Play("tap ButtonInformation");
			Assert.True(Shows("おしらせを読みこめませんでした。"));
			Play("wait 4");
			Assert.Null(Player.Find("DialogMessage"));
		}

		[Fact]
		public void KidsTimerSaves15Minutes_TimeUpSwallowsBackAndQuits()
		{
			StartToSettings();
			// MinuteArea#0 is the choice that saves 15 minutes; ButtonClose saves it and closes
			// the window.
			Play("tap ButtonChildTimer", "wait 2", "tap TimerBar", "tap MinuteArea#0", "tap ButtonClose");
			Assert.Equal(15, DAO.Prefs.GameDataMain.GetKidsTimerValue());
			Assert.Null(Player.Find("TimerWindow"));
			// The app comes back to the front while the countdown runs, as Android also says at the start.
			PlayerLoop.SendToAll("OnApplicationPause", false);

			// Escape returns to the Tower; moving into Movie checks that the countdown carries
			// across scenes.
			Play("key escape", "wait 5", "tap ButtonMovie");
			Assert.True(PlayerLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Movie", 20));
			// The timer counts WaitForSeconds(1) ticks: each may run a frame over the second.
			Play("wait 870");
			Assert.Null(Player.Find("TimeupWindow"));
			Play("wait 70");
			Assert.NotNull(Player.Find("TimeupWindow"));

			// Escape is swallowed on the time-up window: it stays, the scene stays, and no quit is
			// requested.
			Play("key escape", "wait 2");
			Assert.NotNull(Player.Find("TimeupWindow"));
			Assert.Equal("Movie", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.False(PlayerLoop.quitRequested);
			// Only the window's close button requests the quit.
			Play("tap ButtonAppClose");
			Assert.True(PlayerLoop.quitRequested);
		}

		[Fact]
		public void KidsTimerOffSavesZero()
		{
			StartToSettings();
			// Escape also saves the picked value, as 60 shows. In the second round, MinuteArea#1
			// followed by TimerBar leaves 0 saved.
			Play("tap ButtonChildTimer", "wait 2", "tap TimerBar", "tap MinuteArea#2", "key escape", "wait 1");
			Assert.Equal(60, DAO.Prefs.GameDataMain.GetKidsTimerValue());
			Play("tap ButtonChildTimer", "wait 2", "tap MinuteArea#1", "tap TimerBar", "tap ButtonClose");
			Assert.Equal(0, DAO.Prefs.GameDataMain.GetKidsTimerValue());
		}

		[Fact]
		public void HowToUseShowsTheManual_AgreementOpens_HomeReturnsToSettings()
		{
			StartToSettings();
			Play("tap ButtonManual");
			// The web view turns visible only after its page request, so frames run until then.
			Assert.True(PlayerLoop.RunUntil(() => AndroidWebView.visible, 10));
			Play("wait 3");
			Assert.Contains("/ja_JP/manual", AndroidWebView.url);
			Assert.Contains("norlerialab:///manual/home", AndroidWebView.links);

			// The link command follows a web view link. The agreement opens outside the app, and
			// home closes the web view back to settings.
			Play("link norlerialab:///manual/agreement");
			Assert.Equal("https://www.play-portal.example/ja_JP/agreement", Application.openedURLs.Single());
			Play("link norlerialab:///manual/home");
			Assert.True(Shows("ButtonInformation"));
			Assert.False(AndroidWebView.visible);
		}

		[Fact]
		public void ContactMailsTheCustomerNumber_TermsAndGuidelineOpen()
		{
			StartToSettings();
			Play("tap ButtonContact", "wait 2", "tap メールを書く", "wait 1");
			var mail = Application.openedURLs.Single();
			// The mail must end with the same customer number the settings screen shows.
			Assert.StartsWith("mailto:support@service.example?subject=", mail);
			Assert.EndsWith("お客様番号：" + server.registeredDevices.Values.Single(), mail);

			Play("tap ButtonTerms", "wait 1", "tap ButtonAsct", "wait 1");
			// Skip(1) drops the mail link opened earlier in this test.
			Assert.Equal(new[] { "https://www.service.example/ja_JP/terms", "https://www.app.example/ja_JP/asct" }, Application.openedURLs.Skip(1));
		}

		[Fact]
		public void MoreAppsOpensTheSchemeThenTheStore()
		{
			StartToSettings();
			Play("tap ButtonAppIconLarge", "wait 1");
			Assert.Equal(new[] { APP_URL }, Application.openedURLs);
			// The store page opens only a second after the app scheme.
			Play("wait 1");
			Assert.Equal(new[] { APP_URL, STORE_URL }, Application.openedURLs);
		}
	}
}
