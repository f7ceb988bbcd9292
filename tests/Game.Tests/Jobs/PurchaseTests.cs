/*
 * Drives the purchase, restore, trial-ticket and review flows through the running game and checks
 * the game's state, the server's request log, Unity log output and the URLs opened. The
 * constructor hooks Record into Unity's static log event and Dispose unhooks it, so Logged sees
 * every message raised from the start of a test to its end. Requests counts matching server
 * requests so a test can demand exactly one call or none. Most tests first reach the tower and
 * open a page or dialog through a private helper, then act and assert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using Events = UnityEngine.Analytics.Analytics;
using Prefs = DAO.Prefs.Purchasing;
using PurchaseDialog = Assemblies.Common.PurchaseDialog.Container;
using RemainTrialDialog = Assemblies.Main.RemainTrialDialog;
using ReviewPrefs = PreviewLabs.PlayerPrefs;
using StarGate = ZennoVik.UI.ChildLock.Container;
using Status = Models.Common.Purchasing.Status;

namespace Game.Tests.Jobs
{
	/// <summary>
	/// The purchase, the restore, the trial tickets and the review request. The store stand-in
	/// declines unless a test's own call says otherwise; the licence stand-in refuses every receipt.
	/// </summary>
	public class PurchaseTests : HostSession
	{
		/// <summary>
		/// Captured log messages; both the writer and the reader take this lock, so a query never
		/// sees the list mid-append.
		/// </summary>
		readonly List<string> log = new List<string>();

		public PurchaseTests()
		{
			Application.logMessageReceived += Record;
		}

		public override void Dispose()
		{
			// Unhooking before the base teardown matters because the event is static: a handler
			// left attached would keep this instance alive and keep collecting messages from later
			// tests.
			Application.logMessageReceived -= Record;
			base.Dispose();
		}

		void Record(string message, string trace, LogType type) { lock (log) log.Add(message); }

		/// <summary>
		/// Substring match over everything logged so far, so an assertion may quote just a fragment
		/// of a message.
		/// </summary>
		bool Logged(string text) { lock (log) return log.Any(x => x.Contains(text)); }

		/// <summary>
		/// Counts rather than tests for presence, so assertions can pin a request to exactly one or
		/// zero occurrences.
		/// </summary>
		int Requests(string text) => server.requestLog.Count(x => x.Contains(text));

		/// <summary>
		/// FindObjectsOfType returns only active objects, so a hidden dialog counts as not shown.
		/// </summary>
		static bool Shown<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Length > 0;

		static void AssertUnpaid()
		{
			Assert.Equal(Status.NoSubscription, Prefs.GetStatus());
			Assert.False(Prefs.IsPurchased());
			Assert.False(Prefs.IsValidStatus());
		}

		// The star gate (child lock B): "ButtonStar#i" taps the star of the asked colour.
		static string RightStar()
		{
			// Sorting by index makes the list position equal the number after "#" in the tap
			// command; if no star matches the asked colour, FindIndex yields -1 and the command
			// becomes "tap ButtonStar#-1".
			var stars = UnityEngine.Object.FindObjectsOfType<ZennoVik.UI.ChildLock.ButtonStar>().OrderBy(s => s.index).ToList();
			return "tap ButtonStar#" + stars.FindIndex(s => s.starColor == StarGate.instance.starColor);
		}

		void TowerToPurchasePage()
		{
			StartToTower();
			Play("tap ButtonPurchase");
			Assert.True(Until(() => AndroidWebView.visible));
			// Exactly one page load, so opening the page did not fetch it twice.
			Assert.Equal(1, Requests("GET webview.example/ja_JP/purchase?mode=1"));
			Assert.True(Shown<PurchaseDialog>());
		}

		[Fact]
		public void PurchaseLinkAsksTheStore_ItDeclines_ThePlayerStaysUnpaid()
		{
			TowerToPurchasePage();
			// Snapshot of the event count, so only events raised by the link are examined below.
			var events = Events.events.Count;

			Play(GameLink("purchase"), "wait 2");

			// child lock A lets Android through; the store declines; nothing goes to the licence server
			var sent = Events.events.Skip(events).Select(e => e.name).ToList();
			// Both events must occur in this order; if "Unlock.ChildLock" is missing, its IndexOf
			// is -1 and the second comparison fails.
			Assert.True(sent.IndexOf("View.ChildLock") >= 0 && sent.IndexOf("View.ChildLock") < sent.IndexOf("Unlock.ChildLock"));
			Assert.True(Logged("UnityPurchasing raise any error on purchase: [Item: monthly_subscription, Reason: PaymentDeclined]"));
			Assert.Equal(0, Requests("/set/purchase"));
			AssertUnpaid();
			// the page is back for another try, and no thanks
			Assert.True(AndroidWebView.visible);
			Assert.True(Shown<PurchaseDialog>());
			Assert.False(Shown<ZennoVik.UI.Dialog.Container>());
		}

		[Fact]
		public void AReceiptFromTheStore_TheLicenceServerRefusesIt_ThePlayerStaysUnpaid()
		{
			TowerToPurchasePage();
			// Only this next purchase succeeds, and it carries this receipt to the licence server.
			FakeStore.NextPurchaseSucceeds("receipt-14");

			Play(GameLink("purchase"));

			Assert.True(Until(() => Logged("Responsed status is invalid. [ Method: Purchase, Status: NoSubscription ]")));
			Assert.Equal(new[] { "purchase monthly_subscription receipt-14" }, server.receivedReceipts);
			AssertUnpaid();
			Play("wait 1");
			Assert.False(Shown<ZennoVik.UI.Dialog.Container>());
			// The ice floor keeps its locked image because the refused receipt grants nothing.
			Assert.Equal("btn_ice_lock", Host.Player.Find("ButtonIce").GetComponent<ZennoVik.Assemblies.Core.Image>().imageName);
		}

		[Fact]
		public void AgreementAndPrivacyOpenTheirPages_CloseHidesTheDialog()
		{
			TowerToPurchasePage();

			Play(GameLink("agreement"), "wait 1", GameLink("privacy"), "wait 1");
			// The order of the opened URLs follows the order of the two links.
			Assert.Equal(new[] { "https://www.play-portal.example/ja_JP/agreement", "https://www.play-portal.example/ja_JP/privacy" }, Application.openedURLs);

			Play(GameLink("close"), "wait 1");
			Assert.False(Shown<PurchaseDialog>());
			Assert.False(AndroidWebView.visible);
			// Closing also resets the page, not only hides it.
			Assert.Equal("about:blank", AndroidWebView.url);

			// the tower takes taps again
			Play("tap ButtonPurchase");
			Assert.True(Until(() => AndroidWebView.visible));
		}

		[Fact]
		public void APageThatFailsToLoad_ShowsTheNetworkErrorDialog()
		{
			StartToTower();
			// With the server down before the tap, loading the purchase page fails.
			server.Stop();

			Play("tap ButtonPurchase");
			Assert.True(Until(() => Host.Player.Find("通信エラー") != null));
			Assert.False(AndroidWebView.visible);

			Play("wait 1", "tap 再試行", "wait 3");
			Assert.False(Shown<ZennoVik.UI.Dialog.Container>());
			Assert.False(Shown<PurchaseDialog>());
		}

		[Fact]
		public void TheRestoreFindsNoReceipt_NoSubscription_AStoreReceiptIsRefused()
		{
			// the startup restore: the store holds no receipt, so nothing is sent
			StartToTower();
			Assert.True(ZennoVik.Purchasing.Manager.instance.hasInitialized);
			Assert.Equal(0, Requests("/set/restore"));
			AssertUnpaid();

			// what the settings button runs where the platform has one (iPhone; not this Android build)
			Exception failure = null;
			// Only the error callback matters; the restore is expected to end in a
			// PurchaseException, not a value.
			Models.Common.Purchasing.RestoreAsObservable().Subscribe(_ => { }, e => failure = e);
			Assert.True(Until(() => failure != null));
			Assert.Equal(Status.NoSubscription, Assert.IsType<Models.Common.Purchasing.PurchaseException>(failure).status);
			Assert.Equal(0, Requests("/set/restore"));

			// This time the store reports a receipt, so it is sent to the server and refused
			// there.
			FakeStore.NextRestoreFinds("monthly_subscription", "receipt-15");
			failure = null;
			Models.Common.Purchasing.RestoreAsObservable().Subscribe(_ => { }, e => failure = e);
			Assert.True(Until(() => failure != null));
			Assert.Equal("Responsed status is invalid. [ Method: Restore, Status: NoSubscription ]", failure.Message);
			Assert.Equal(new[] { "restore monthly_subscription receipt-15" }, server.receivedReceipts);
			AssertUnpaid();
		}

		// The trial dialog as the Tower shows it for the cake in a free trial (which no stand-in grants).
		void ShowCakeTrialDialog()
		{
			StartToTower();
			Models.Main.Tower.instance.selectFloorName = "Cake";
			// The callback opens the download container with the flag that makes it spend a trial
			// ticket.
			Assemblies.Common.Utilities.UI.ShowRemainTrialDialog(RemainTrialDialog.Contents.Cake, () => {
				Assemblies.Main.Root.instance.ShowContainer<Assemblies.Common.Download.Container>(x => x.shouldConsumeFreeTrialTicketRemain = true);
			});
			Play("wait 1");
		}

		[Fact]
		public void TrialDialog_PlaySpendsATicket_TheRefusalStillOpensTheGame()
		{
			ShowCakeTrialDialog();
			// the tickets the device holds (none a stand-in granted)
			Assert.Equal("number" + Prefs.GetTicketRemain(), UnityEngine.Object.FindObjectsOfType<RemainTrialDialog.Number>().Single().imageName);
			Assert.Equal("btn_play", UnityEngine.Object.FindObjectsOfType<RemainTrialDialog.ButtonStart>().Single().imageName);

			Play("tap ButtonStart");

			Assert.True(Until(() => SceneManager.GetActiveScene().name == "Cake"));
			// The consume request goes out once and is refused, yet the scene still loads.
			Assert.Equal(1, Requests("/set/ticket/consume"));
			Assert.True(Logged("Failure to consume ticket: [No free trial ticket remains.]"));
			Assert.False(Shown<RemainTrialDialog.Container>());
			AssertUnpaid();
		}

		[Fact]
		public void TrialDialog_PurchaseShowsThePurchaseDialog_CloseLeavesTheTower()
		{
			ShowCakeTrialDialog();

			Play("tap ButtonPurchase");
			Assert.True(Until(() => AndroidWebView.visible));
			Assert.Equal(1, Requests("GET webview.example/ja_JP/purchase?mode=1"));

			Play(GameLink("close"), "tap ButtonClose", "wait 1");
			Assert.False(Shown<PurchaseDialog>());
			Assert.False(Shown<RemainTrialDialog.Container>());
			// Taking the purchase route spends no ticket.
			Assert.Equal(0, Requests("/set/ticket/consume"));
			Assert.Equal("Main", SceneManager.GetActiveScene().name);
		}

		/// <summary>
		/// NEVER_SHOW is formatted with the build revision, so a flag set under one revision is
		/// read under a different key in another.
		/// </summary>
		const string NEVER_SHOW = "REVIEW_NEVER_SHOW_{0}", CYCLE_COUNT = "REVIEW_SHOW_CYCLE_COUNT";

		static string NeverShowKey => string.Format(NEVER_SHOW, ZennoVik.Settings.SettingAbstract<ZennoVik.Settings.BuildSetting>.instance.appBuildRevision);

		// The review request as a purchased player's game end asks for it (no stand-in makes a player purchased):
		// every third call shows it.
		void ShowReviewByItsCycle()
		{
			StartToTower();
			var skipped = 0;
			// Calls one and two are skipped, leaving the counter at 2 and then 1; the third call
			// shows the request and resets the counter to 3.
			for (var remain = 2; remain >= 1; remain--)
			{
				ZennoVik.Utilities.UI.Review.Show(() => skipped++);
				Assert.Equal(remain, ReviewPrefs.GetInt(CYCLE_COUNT));
			}
			ZennoVik.Utilities.UI.Review.Show(() => skipped++);
			Assert.Equal(2, skipped);
			Assert.Equal(3, ReviewPrefs.GetInt(CYCLE_COUNT));
			Play("wait 1");
			Assert.NotNull(Host.Player.Find("はい"));
		}

		[Fact]
		public void ReviewYes_PassesTheStarGate_OpensTheStorePage_NeverShowsAgain()
		{
			ShowReviewByItsCycle();

			Play("tap はい", "wait 1", "tap レビューを書く", "wait 1");
			Assert.True(Shown<StarGate>());
			Assert.Empty(Application.openedURLs);
			// Three correct stars must be tapped before the URL is opened.
			Play(RightStar(), RightStar(), RightStar(), "wait 2");

			var package = ZennoVik.Settings.SettingAbstract<ZennoVik.Settings.ProjectSetting>.instance.googlePlayPackageName;
			Assert.Equal(new[] { "market://details?id=" + package }, Application.openedURLs);
			// The flag is read after a restart, so it must have been saved, not only held in
			// memory.
			Restart();
			Assert.True(ReviewPrefs.GetBool(NeverShowKey));
			var skipped = 0;
			// With the never-show flag set, even the call that would have been third in the cycle
			// is skipped.
			for (var i = 0; i < 3; i++) ZennoVik.Utilities.UI.Review.Show(() => skipped++);
			Assert.Equal(3, skipped);
		}

		[Fact]
		public void ReviewNo_OffersTheSupportMailBehindTheStarGate()
		{
			ShowReviewByItsCycle();

			Play("tap いいえ", "wait 1", "tap メールを書く", "wait 1");
			Assert.True(Shown<StarGate>());
			Assert.Empty(Application.openedURLs);
			Play(RightStar(), RightStar(), RightStar(), "wait 2");

			Assert.StartsWith("mailto:support@service.example?subject=", Application.openedURLs.Single());
			// Choosing mail leaves the never-show flag off and the cycle counter where the shown
			// request reset it.
			Assert.False(ReviewPrefs.GetBool(NeverShowKey));
			Assert.Equal(3, ReviewPrefs.GetInt(CYCLE_COUNT));
		}
	}
}
