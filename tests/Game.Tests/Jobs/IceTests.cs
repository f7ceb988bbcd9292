using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Deco = Assemblies.Ice.Decoration;
using Kind = Models.Ice.Ice.DecorationKind;

namespace Game.Tests.Jobs
{
	/// <summary>Make an ice cream: the locked button from the start, and the round behind the purchase check.</summary>
	public class IceTests : HostSession
	{
		[Fact]
		public void UnpaidPlayerSeesTheIceButtonLockedAndATapShowsThePurchaseDialog()
		{
			StartToTower();
			Assert.Equal("btn_ice_lock", Player.Find("ButtonIce").GetComponent<Assemblies.Main.Tower.ButtonIce>().imageName);

			Play("tap ButtonIce", "wait 3");
			Assert.True(AndroidWebView.visible);
			Assert.EndsWith("/purchase?mode=3", AndroidWebView.url);
			Assert.Equal("Main", SceneManager.GetActiveScene().name);
			Assert.DoesNotContain(server.requestLog, x => x.Contains("content_type=3"));
		}

		[Fact]
		public void IceCreamFromCupToStamp()
		{
			var subject = ToDecoration();
			var cup = int.Parse(subject[1].Substring("icon_cup_".Length));
			Assert.Equal(cup, Models.Ice.Ice.instance.cupIndex);

			// the requested flavour and four more, each on the spot that opens after the last one
			var placed = new List<string>();
			foreach (var index in Picks(subject[0], "flavor_", 20, 5)) {
				Assert.True(DropIcon(Kind.Flavor, index, OpenSpots().Single()));
				placed.Add(string.Format("flavor_{0:D2}", index));
			}
			NextPhase(Kind.Small, 3);
			foreach (var index in Picks(subject[2], "small_", 10, 3)) {
				Assert.True(DropIcon(Kind.Small, index, OpenSpots().First()));
				placed.Add(string.Format("small_{0:D2}", index));
			}
			NextPhase(Kind.Large, 2);
			foreach (var index in Picks(subject[2], "large_", 5, 2)) {
				Assert.True(DropIcon(Kind.Large, index, OpenSpots().First()));
				placed.Add(string.Format("large_{0:D2}", index));
			}
			Assert.Empty(OpenSpots());
			Assert.Equal(placed.OrderBy(x => x), Placed().OrderBy(x => x));

			// the finish judges the ice cream: the answer boards mark flavour, cup and topping found
			TapWhenReceivable("ButtonNext");
			Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectsOfType<Deco.AnswerCorrect>().Length == 3, 30));
			Assert.Equal(subject, Object.FindObjectsOfType<Deco.AnswerBoard>().Select(b => b.answer).OrderBy(a => subject.IndexOf(a)));
			Assert.True(PlayerLoop.RunUntil(() => Assemblies.Common.Result.Container.instance != null, 30));
			Assert.Equal(Models.Common.Result.CorrectState.Three, Models.Common.Result.instance.correctState);

			// the result's roulette, then the reward's stamp, saved
			Assert.True(PlayerLoop.RunUntil(() => DAO.Prefs.GameDataReward.GetStampNum() == 1, 90));
			Restart();
			Assert.Equal(1, DAO.Prefs.GameDataReward.GetStampNum());
		}

		[Fact]
		public void ToppingDroppedOffEveryTargetStaysUnplaced()
		{
			ToDecoration();
			var spot = OpenSpots().Single();

			// dropped on the panel, far from the ice cream's only open spot
			Assert.True(DropIcon(Kind.Flavor, 1, Icon(Kind.Flavor, 20).gameObject));
			Assert.Empty(Placed());
			Assert.Equal(new[] { spot }, OpenSpots());
			Assert.Equal("icon_flavor_01", Icon(Kind.Flavor, 1).imageName);

			// on the spot it is placed, and the next spot opens
			Assert.True(DropIcon(Kind.Flavor, 1, spot));
			Assert.Equal(new[] { "flavor_01" }, Placed());
			Assert.NotEqual(spot, OpenSpots().Single());
		}

		/// <summary>
		/// Behind the purchase check, as the Tower's paid route goes (Download, then the Ice scene), on a
		/// device that has had its new-arrival round: the subject, then the requested cup.
		/// Returns the requested flavour, cup and topping.
		/// </summary>
		private List<string> ToDecoration()
		{
			StartToTower();
			DAO.Prefs.GameDataPretendIceCream.SetNewArrival(false);
			Models.Main.Tower.instance.selectFloorName = "Ice";
			Assemblies.Main.Root.instance.ShowContainer<Assemblies.Common.Download.Container>();
			Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectsOfType<Assemblies.Common.Subject.Item>().Count(i => i.performed) == 3, 60));
			var subject = Models.Ice.Ice.instance.subjectSelectedList.ToList();
			Assert.Equal(subject.OrderBy(x => x), Object.FindObjectsOfType<Assemblies.Common.Subject.Item>().Select(i => i.imageName).OrderBy(x => x));

			TapWhenReceivable("ButtonNext");
			Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectsOfType<Assemblies.Ice.Choice.Item>().Count(i => i.performed && i.eventReceivable) == 6, 30));
			var cup = int.Parse(subject[1].Substring("icon_cup_".Length));
			Assert.True(PointerInput.Tap(Object.FindObjectsOfType<Assemblies.Ice.Choice.Item>().Single(i => i.index == cup).gameObject));
			Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectsOfType<Deco.Icon>().Count(i => i.performed) == 20 && OpenSpots().Length == 1, 30));
			return subject;
		}

		/// <summary>The requested item's number when it is of this kind, then the others from 1, count in all.</summary>
		private static IEnumerable<int> Picks(string requested, string prefix, int available, int count)
		{
			var first = requested.StartsWith(prefix) ? int.Parse(requested.Substring(prefix.Length)) : 1;
			return new[] { first }.Concat(Enumerable.Range(1, available).Where(i => i != first)).Take(count);
		}

		private void NextPhase(Kind kind, int spots)
		{
			TapWhenReceivable("ButtonNext");
			Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectsOfType<Deco.Icon>().Count(i => i.kind == kind && i.performed) > 0 && OpenSpots().Length == spots, 30));
		}

		private void TapWhenReceivable(string name)
		{
			Assert.True(PlayerLoop.RunUntil(() => Player.Find(name)?.GetComponent<ZennoVik.Assemblies.Core.Rect>() is var part && part != null && part.performed && part.eventReceivable, 60));
			Play("tap " + name);
		}

		private static Deco.Icon Icon(Kind kind, int index)
		{
			return Object.FindObjectsOfType<Deco.Icon>().Single(i => i.kind == kind && i.index == index);
		}

		private bool DropIcon(Kind kind, int index, GameObject onto)
		{
			var done = PointerInput.Drop(Icon(kind, index).gameObject, onto);
			Play("wait 1");
			return done;
		}

		private static GameObject[] OpenSpots()
		{
			return Object.FindObjectsOfType<Deco.TargetArea>().Where(t => t.targetSign != null).Select(t => t.gameObject).ToArray();
		}

		private static string[] Placed()
		{
			return Object.FindObjectOfType<Deco.IceArea>().GetComponentsInChildren<Deco.Image>().Select(i => i.imageName).ToArray();
		}
	}
}
