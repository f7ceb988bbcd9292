using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Tests.Framework;
using UnityEngine;
using Xunit;
using Download = Assemblies.Common.Download.Container;
using Tower = Models.Main.Tower;

namespace Game.Tests.Game
{
	/// <summary>
	/// Stamps and their milestones: one stamp before each hundred (99 ... 499) the Download screen
	/// must have that hundred's special reward movie (01 ... 05) on disk before it lets the player
	/// on; at any other count, 500 included, it moves straight on.
	/// </summary>
	public class RewardTests : FrameworkTest, IDisposable
	{
		static readonly string MOVIES = Path.Combine(Application.persistentDataPath, "MovieTextures", "Reward");

		public RewardTests()
		{
			DAO.Prefs.Base.Clear();
			// No language settings are loaded here; the stored bundle version is kept per locale.
			ZennoVik.Libraries.I18N.currentLocale = ZennoVik.Libraries.I18N.Locale.ja_JP;
		}

		public new void Dispose()
		{
			ZennoVik.Libraries.I18N.currentLocale = ZennoVik.Libraries.I18N.Locale.Unknown;
			ZennoVik.Libraries.ResourceInformationList.instance = null;
			base.Dispose();
		}

		/// <summary>
		/// Shows the Download screen for the cold start (bundles current) and returns the reward
		/// movies it fetched.
		/// </summary>
		static List<string> MoviesFetched(int stamps, int movieOnDisk = 0)
		{
			PlayerLoop.Reset();
			DAO.Prefs.GameDataReward.PutStampNum(stamps);
			DAO.Prefs.GameDataMain.SetLoadedAssetBundleVersion(Models.Common.Resource.ContentType.Tower, ZennoVik.Libraries.I18N.currentLocale, ZennoVik.Settings.ProjectSetting.instance.assetBundleVersion);
			Tower.instance.selectFloorName = "Main";
			Tower.instance.launchMode = Tower.LaunchMode.OpeningMovie;
			if (Directory.Exists(MOVIES)) Directory.Delete(MOVIES, true);
			if (movieOnDisk > 0) {
				Directory.CreateDirectory(MOVIES);
				File.WriteAllBytes(Movie(movieOnDisk), new byte[] { 0 });
			}
			ZennoVik.Libraries.ResourceInformationList.instance = new ZennoVik.Libraries.ResourceInformationList();

			using var server = new LocalServer();
			server.answers["/get/resource/list"] = "{\"is_updated\":false,\"resource_list\":[],\"output_timestamp\":1700000000}";
			server.answers["/MovieTextures/Reward/"] = "movie";
			var go = new GameObject("Root");
			new GameObject("Camera").AddComponent<Camera>().transform.SetParent(go.transform, false);
			var root = go.AddComponent<TestRoot>();
			Assert.True(PlayerLoop.RunUntil(() => root.performed, 2f));
			root.ShowContainer<Download>();
			// It moves on by hiding itself; a fetched movie is written before the screen's
			// progress gauge (whose art is not here) would let it move on.
			Assert.True(LocalServer.RunUntil(() => server.requests.Count > 0 && null == root.GetContainer<Download>()
				|| Directory.Exists(MOVIES) && Directory.GetFiles(MOVIES).Any(x => new FileInfo(x).Length > 1)));
			return server.requests.Where(x => x.Contains("/MovieTextures/")).Select(x => x.Split('?')[0]).ToList();
		}

		static string Movie(int number)
		{
			return Path.Combine(MOVIES, "reward_special_" + number.ToString("D2") + ".mp4");
		}

		[Theory]
		[InlineData(99, 1)]
		[InlineData(199, 2)]
		[InlineData(299, 3)]
		[InlineData(399, 4)]
		[InlineData(499, 5)]
		public void AtAMilestoneTheSpecialMovieIsFetchedFirst(int stamps, int movie)
		{
			var name = "reward_special_" + movie.ToString("D2") + ".mp4";
			Assert.Equal(new[] { "/0032/MovieTextures/Reward/" + name }, MoviesFetched(stamps));
			Assert.Equal("movie", File.ReadAllText(Movie(movie)));

			Assert.Empty(MoviesFetched(stamps, movie));
		}

		[Theory]
		[InlineData(0)]
		[InlineData(100)]
		[InlineData(498)]
		[InlineData(500)]
		public void AwayFromTheMilestonesNoMovieIsFetched(int stamps)
		{
			Assert.Empty(MoviesFetched(stamps));
		}
	}
}
