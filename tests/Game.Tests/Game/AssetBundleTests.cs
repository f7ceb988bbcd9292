/*
 * Points asset bundle downloads at a LocalServer that answers 404 for any path it has no answer
 * for. Five loads are started and each must report failure only. One answer is then added, and a
 * later load must succeed.
 */
using System.Collections.Generic;
using System.IO;
using Game.Tests.Framework;
using UnityEngine;
using Xunit;
using ZennoVik.Libraries;

namespace Game.Tests.Game
{
	public class AssetBundleTests : FrameworkTest
	{
		static ResourceInformation Ri(string name) {
			return new ResourceInformation(ResourceInformation.LoadType.AssetBundle, ResourceInformation.ResourceType.SpriteSheet, name, I18N.Locale.Unknown, false, 1);
		}

		/// <summary>A failed download reports failure alone and gives back its place in the download throttle, so later loads still run.</summary>
		[Fact]
		public void AFailedDownloadReportsOnlyFailureAndFreesItsSlot()
		{
			var dir = Path.Combine(Application.persistentDataPath, "AssetBundles");
			// The on-disk bundle folder and AssetBundle's shared state are cleared so nothing from
			// an earlier run is loaded instead of downloaded.
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
			ZennoVik.Libraries.AssetBundle.Reset();
			using var server = new LocalServer();
			new GameObject("Root");
			var calls = new List<string>();
			for (int i = 0; i < 5; i++) {
				new ZennoVik.Libraries.AssetBundle(Ri("Test/Missing" + i)).Load(da => calls.Add("ok"), (da, m) => calls.Add("fail"));
			}
			LocalServer.RunUntil(() => calls.Count >= 5, 5);
			Assert.Equal(new[] { "fail", "fail", "fail", "fail", "fail" }, calls);
			// LocalServer picks an answer by substring match against the request path.
			server.answers["fine"] = "bundle";
			calls.Clear();
			new ZennoVik.Libraries.AssetBundle(Ri("Test/Fine")).Load(da => calls.Add("ok"), (da, m) => calls.Add("fail:" + m));
			LocalServer.RunUntil(() => calls.Count >= 1, 5);
			Assert.Equal(new[] { "ok" }, calls);
		}
	}
}
