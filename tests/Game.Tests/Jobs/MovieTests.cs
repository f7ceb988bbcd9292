using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Thumbnail = Assemblies.Movie.Common.Thumbnail;

namespace Game.Tests.Jobs
{
	/// <summary>Movies by character, the preview carousel, the free sample and the search.</summary>
	public class MovieTests : HostSession
	{
		public MovieTests() { Handheld.playedMovies.Clear(); }

		public override void Dispose()
		{
			base.Dispose();
			MediaPlayerCtrl.duration = 3;
		}

		static List<T> All<T>() where T : Component
		{
			var found = new List<T>();
			for (int i = 0; i < SceneManager.sceneCount; i++)
				foreach (var root in SceneManager.GetSceneAt(i).GetRootGameObjects()) Collect(root.transform, found);
			return found;
		}

		static void Collect<T>(Transform t, List<T> into) where T : Component
		{
			if (!t.gameObject.activeInHierarchy) return;
			var c = t.GetComponent<T>();
			if (c != null) into.Add(c);
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), into);
		}

		/// <summary>Simulated time runs in 0.2 s steps until done (the servers' stand-in answers in real time), for at most 30 s.</summary>
		static void AwaitDone(System.Func<bool> done)
		{
			Assert.True(Until(done, 30, 0.2f), "timed out");
		}

		/// <summary>As StartToTower, waiting on the Title and the Tower (up to its free movie list) rather than for fixed times.</summary>
		void ToTower()
		{
			Player.Boot();
			AwaitDone(() => {
				var play = All<Assemblies.Main.Title.ButtonPlay>().FirstOrDefault(x => x.eventReceivable);
				if (play != null) PointerInput.Tap(play.gameObject);
				return Assemblies.Main.Tower.Container.instance != null;
			});
			Play("wait 10");
			var freeList = typeof(Assemblies.Main.Tower.Container).GetField("modelList", BindingFlags.NonPublic | BindingFlags.Instance);
			AwaitDone(() => ((Models.Movie.List)freeList.GetValue(Assemblies.Main.Tower.Container.instance))?.isLoadCompleted == true);
		}

		/// <summary>Taps a Tower button once the Tower takes the finger.</summary>
		void TapOnTower(string name)
		{
			AwaitDone(() => PointerInput.Tap(Player.Find(name)));
			Play("wait 0.5");
		}

		void Tap(Component c)
		{
			Assert.True(PointerInput.Tap(c.gameObject), "nothing to tap " + c.name);
			Play("wait 0.5");
		}

		static bool PurchaseDialogShown => All<Assemblies.Common.PurchaseDialog.Container>().Count > 0;

		static int[] ThumbnailIds => All<Thumbnail>().Select(x => x.model.ID).ToArray();

		void ToMovieList()
		{
			ToTower();
			TapOnTower("ButtonMovie");
			AwaitDone(() => Assemblies.Movie.List.Container.instance != null && Assemblies.Movie.List.Container.instance.modelList.isLoadCompleted);
			Play("wait 5");
		}

		[Fact]
		public void MovieListShowsTwentyThenMoreAndACharactersMovies()
		{
			ToMovieList();
			// Sample order: newest first, new ones ahead; 20 of the 25, those past the 16 trial-watchable titles locked.
			Assert.Equal(new[] { 11, 12, 25, 24, 23, 22, 21, 20, 19, 18, 17, 16, 15, 14, 13, 10, 9, 8, 7, 6 }, ThumbnailIds);
			Assert.Equal(4, All<Assemblies.Movie.Common.ThumbnailFrameLock>().Count);

			// A finger drags the strip (between the rows: a thumbnail's tap handler takes a drag that starts on it) to the end.
			Play("tap ThumbnailBlocker", "wait 1", "drag ThumbnailScrollView -8000 0", "wait 3");
			Assert.Equal(25, ThumbnailIds.Length);

			// the second character, to whom the stand-in's data gives five movies
			var character = All<Assemblies.Movie.List.Character>().First(x => x.characterType == (Models.Movie.CharacterType)2);
			Play("tap CharacterBlocker", "wait 1");
			Tap(character);
			AwaitDone(() => All<Assemblies.Movie.Character.Container>().Any(x => x.modelList.isLoadCompleted));
			Play("wait 5");
			Assert.Single(All<Assemblies.Movie.Character.Container>());
			Assert.Equal(new[] { 12, 11, 2, 14, 25 }, ThumbnailIds);
			Play("tap ButtonBack", "wait 5");
			Assert.Empty(All<Assemblies.Movie.Character.Container>());
			Assert.Equal(20, ThumbnailIds.Length);
		}

		[Fact]
		public void UnpaidThumbnailTapGetsThePurchaseDialog()
		{
			ToMovieList();
			Tap(All<Thumbnail>()[0]);
			AwaitDone(() => PurchaseDialogShown);
			Assert.Empty(Handheld.playedMovies);
		}

		[Fact]
		public void BehindTheCheckAMoviePlaysAndIsSavedAsWatched()
		{
			DAO.Prefs.GameDataMain.SetKidsTimerValue(15);
			ToMovieList();
			var thumbnail = All<Thumbnail>().First(x => x.model.ID == 25);
			var timer = Assemblies.Common.KidsTimer.Manager.instance;
			var count = typeof(Assemblies.Common.KidsTimer.Manager).GetField("countVal", BindingFlags.NonPublic | BindingFlags.Instance);
			var before = (int)count.GetValue(timer);
			Handheld.playSeconds = 2.2f;
			try {
				// The subscription path of the thumbnail's purchase check.
				typeof(Thumbnail).GetMethod("PlayFullScreenMovie", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(thumbnail, null);
				PlayerLoop.RunFrame(); PlayerLoop.RunFrame(); PlayerLoop.RunFrame();
			} finally {
				Handheld.playSeconds = 0;
			}
			Assert.EndsWith("/movies/0000000025.mp4", Handheld.playedMovies.Single());
			Assert.True((int)count.GetValue(timer) - before >= 2);
			AwaitDone(() => server.PlayCount(25) == 1);
			Assert.Contains(25, DAO.Prefs.GameDataMovie.GetWatchedMovieIdList());
			Assert.True(PurchaseDialogShown);
		}

		[Fact]
		public void PreviewCarouselMovesShowsAndChecksThePurchase()
		{
			ToMovieList();
			MediaPlayerCtrl.duration = 60;
			Play("tap ButtonPreview");
			AwaitDone(() => All<Assemblies.Movie.Preview.ItemMovie>().Any(x => x.movieURL.Length > 0) && All<Assemblies.Movie.Preview.ItemPoster>().All(x => x.GetComponent<UnityEngine.UI.RawImage>().texture != null));
			var centred = All<Assemblies.Movie.Preview.Item>().Single(x => x.isCentered);
			Assert.Equal(11, centred.model.ID);
			Assert.Equal("Live Show", centred.GetComponentInChildren<Assemblies.Movie.Preview.ItemInformationName>().text);
			Assert.NotNull(centred.GetComponentInChildren<Assemblies.Movie.Preview.ItemPoster>().GetComponent<UnityEngine.UI.RawImage>().texture);
			Assert.EndsWith("/previews/0000000011.mp4", centred.GetComponentInChildren<Assemblies.Movie.Preview.ItemMovie>().movieURL);

			// A flick to the left brings the next card to the centre, one to the right the previous.
			Play("drag ItemList -400 0", "wait 2");
			Assert.Equal(12, All<Assemblies.Movie.Preview.Item>().Single(x => x.isCentered).model.ID);
			Play("drag ItemList 400 0", "wait 2");
			centred = All<Assemblies.Movie.Preview.Item>().Single(x => x.isCentered);
			Assert.Equal(11, centred.model.ID);

			Tap(centred);
			AwaitDone(() => PurchaseDialogShown);
			Assert.Empty(Handheld.playedMovies);
		}

		[Fact]
		public void FreeButtonPlaysTheFirstFreeMovieThenTheSecond()
		{
			ToTower();
			TapOnTower("ButtonFree");
			AwaitDone(() => Handheld.playedMovies.Count == 1 && PurchaseDialogShown);
			Assert.EndsWith("/movies/0000000001.mp4", Handheld.playedMovies.Single());
			Assert.Equal(1, DAO.Prefs.GameDataMain.GetLastPlayedFreeMovieId());
			Assert.True(PurchaseDialogShown);
			AwaitDone(() => server.PlayCount(1) == 1);

			Restart();
			ToTower();
			TapOnTower("ButtonFree");
			AwaitDone(() => Handheld.playedMovies.Count == 2);
			Assert.EndsWith("/movies/0000000002.mp4", Handheld.playedMovies.Last());
			Assert.Equal(2, DAO.Prefs.GameDataMain.GetLastPlayedFreeMovieId());
		}

		[Fact]
		public void SearchShowsCountsTagsAndResultsAndGoesBack()
		{
			ToTower();
			TapOnTower("ButtonSetting");
			Play("wait 10", "tap ButtonSearchMovie");
			AwaitDone(() => All<Assemblies.Main.SearchMovie.MainCategoryBadgeAmount>().Count == 5 && Assemblies.Main.SearchMovie.Container.instance.modelList.isLoadCompleted);
			Play("wait 2");
			// Training, Study, Story, Other, Duration: movies with any of the category's tags.
			Assert.Equal(new[] { "11", "5", "8", "2", "25" }, All<Assemblies.Main.SearchMovie.MainCategoryBadgeAmount>().Select(x => x.text).ToArray());

			Tap(All<Assemblies.Main.SearchMovie.MainCategory>()[2]);
			Play("wait 2");
			Tap(All<Assemblies.Main.SearchMovie.SubCategory>().Single(x => x.categoryType == Models.Movie.CategoryType.StorySongDance));
			Play("wait 2");
			Assert.Equal(new[] { "The Hiragana Song", "Dance Along", "Song Time", "Fun Park" }, All<Assemblies.Main.SearchMovie.ResultName>().Select(x => x.text).ToArray());

			// each row by finger: that row takes the tap (it stops taking the finger while it handles it) and, unpaid, the purchase dialog shows
			var rows = All<Assemblies.Main.SearchMovie.Result>();
			foreach (var row in rows) {
				Tap(row);
				Assert.Equal(rows.Select(x => x != row), rows.Select(x => x.eventReceivable));
				AwaitDone(() => PurchaseDialogShown);
				Play(GameLink("close"), "wait 2");
			}
			Assert.Single(All<Assemblies.Main.SearchMovie.WindowResult>());
			Assert.Empty(Handheld.playedMovies);

			Play("tap ButtonBack", "wait 2");
			Assert.Empty(All<Assemblies.Main.SearchMovie.WindowResult>());
			Assert.Single(All<Assemblies.Main.SearchMovie.Container>());
			Play("tap ButtonBack", "wait 3");
			Assert.Empty(All<Assemblies.Main.SearchMovie.Container>());
			Assert.Single(All<Assemblies.Main.Setting.Container>());
			Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
		}

		/// <summary>A servers' stand-in on a copy of the data with its movies replaced; the game is pointed at it.</summary>
		Server.StandInServer ServeMovies(string moviesJson)
		{
			var data = dataPath + "-server";
			foreach (var file in Directory.GetFiles(server.dataDir, "*", SearchOption.AllDirectories)) {
				var to = Path.Combine(data, Path.GetRelativePath(server.dataDir, file));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
			File.WriteAllText(Path.Combine(data, "movies.json"), moviesJson);
			var other = Server.StandInServer.StartOnFreePort(data);
			System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", other.prefix.TrimEnd('/'));
			return other;
		}

		[Fact]
		public void AnEmptyMovieListShowsTheCharactersAndNoThumbnails()
		{
			var empty = ServeMovies("{ \"movies\": [] }");
			try {
				ToMovieList();
				Assert.Equal(10, All<Assemblies.Movie.List.Character>().Count);
				Assert.Empty(All<Thumbnail>());
				Assert.Contains(empty.requestLog, x => x.Contains("get/movie/list?type=1"));
				// The free button with no free movie: nothing plays and the Tower stays frozen (GetFreeMovieModel reads [0]).
				Play("tap ButtonHome", "wait 10");
				TapOnTower("ButtonFree");
				Play("wait 5");
				Assert.Empty(Handheld.playedMovies);
				Assert.False(PurchaseDialogShown);
				Assert.False(Assemblies.Main.Root.instance.rectRaycaster.eventReceivable);
			} finally {
				empty.Stop();
			}
		}

		[Fact]
		public void ThreeMoviesFillTheirStripTheCarouselAndTheNewArrivals()
		{
			var movies = File.ReadLines(Path.Combine(server.dataDir, "movies.json")).Where(x => x.TrimStart().StartsWith("{ \"id\"")).Take(3).Select(x => x.TrimEnd(','));
			var three = ServeMovies("{ \"movies\": [" + string.Join(",", movies) + "] }");
			try {
				ToMovieList();
				Assert.Equal(3, ThumbnailIds.Length);
				// two rows of 620-wide columns, the last one whole
				Assert.Equal(2 * 620, All<Assemblies.Movie.List.ThumbnailList>().Single().size.x);

				MediaPlayerCtrl.duration = 60;
				Play("tap ButtonPreview");
				AwaitDone(() => All<Assemblies.Movie.Preview.Item>().Any(x => x.isCentered));
				// to the last card and one back: the centred card keeps both neighbours
				Play("drag ItemList -400 0", "wait 2", "drag ItemList -400 0", "wait 2", "drag ItemList 400 0", "wait 2");
				Assert.Equal(new[] { -1, 0, 1 }, All<Assemblies.Movie.Preview.Item>().Select(x => x.relativePosition).OrderBy(x => x).ToArray());

				// the search's new arrivals list every normal movie when there are fewer than four
				Play("tap ButtonHome", "wait 10");
				TapOnTower("ButtonSetting");
				Play("wait 10", "tap ButtonSearchMovie");
				AwaitDone(() => Assemblies.Main.SearchMovie.Container.instance?.modelListOfNormalMovie.isLoadCompleted == true && Assemblies.Main.SearchMovie.Container.instance.modelList.isLoadCompleted);
				Play("wait 2");
				Tap(All<Assemblies.Main.SearchMovie.MainCategoryNewArrival>().Single());
				Play("wait 2");
				Assert.Equal(3, All<Assemblies.Main.SearchMovie.Result>().Count);
				Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
			} finally {
				three.Stop();
			}
		}
	}
}
