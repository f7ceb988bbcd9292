/*
 * Plays the cookie house decoration through the host's loop, checking the game's shared decoration
 * model and the objects found in the scene after each drag or tap. ToWallColor boots the Cookie
 * scene and reaches the first step, and both decoration tests start from it. Drop asserts that a
 * drag landed and then lets the loop run, so each following check sees the game's reaction. The
 * step-by-step test relies on counts building up: 2 windows, then 12 placed parts after the wall
 * decorations, then 15 after the garden.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ZennoVik;
using Deco = Assemblies.Cookie.Decoration;
using Process = Models.Cookie.Decoration.Process;
using Side = Assemblies.Cookie.Decoration.Grid.Side;

namespace Game.Tests.Jobs
{
	/// <summary>Decorate a cookie house, through the host's loop.</summary>
	public class CookieTests : HostSession
	{
		/// <summary>
		/// Read on every use rather than stored, so it always reaches the model instance the game
		/// currently holds.
		/// </summary>
		static Models.Cookie.Decoration model => Models.Cookie.Decoration.instance;
		static T One<T>() where T : Object => Object.FindObjectOfType<T>();
		static Deco.Icon[] Placed() => Object.FindObjectsOfType<Deco.IconPut>();
		/// <summary>
		/// The exact type test leaves out placed parts (IconPut, which Placed returns as Icon), and
		/// eventReceivable keeps only the icons the panel currently offers.
		/// </summary>
		static Deco.Icon[] Panel() => Object.FindObjectsOfType<Deco.Icon>().Where(x => x.GetType() == typeof(Deco.Icon) && x.eventReceivable).ToArray();
		/// <summary>
		/// Last picks one icon when several panel icons share an index.
		/// </summary>
		static Deco.Icon Icon(int index) => Panel().Last(x => x.index == index);
		static Deco.Grid Cell(Side side, int index) => Object.FindObjectsOfType<Deco.Grid>().Single(x => x.side == side && x.index == index);
		/// <summary>
		/// Turns the two digits after the prefix into a zero-based panel index; for example,
		/// "roof03" gives 3 - 1 = 2.
		/// </summary>
		static int Requested(string prefix) => int.Parse(model.subjectSelectedList.Single(x => x.StartsWith(prefix)).Substring(prefix.Length, 2)) - 1;

		void Drop(Component part, Component onto)
		{
			// A refused drop returns false and fails the test here.
			Assert.True(PointerInput.Drop(part.gameObject, onto.gameObject));
			Play("wait 1");
		}

		/// <summary>Behind the purchase check: the Cookie scene's Subject screen, then its ButtonNext to the decoration's first step.</summary>
		void ToWallColor()
		{
			Player.Boot("Cookie");
			Play("wait 10");
			// The Subject screen shows one board for each of the three requested items.
			Assert.Equal(3, Object.FindObjectsOfType<Assemblies.Common.Subject.Board>().Length);
			Play("tap ButtonNext", "wait 10");
			Assert.Equal(Process.WallColor, model.nowProcess);
			Assert.Equal(10, Panel().Length);
		}

		[Fact]
		public void DecoratesTheHouseStepByStepThenTheAnswerCheckResultAndStamp()
		{
			ToWallColor();
			var sponge = One<Deco.Sponge>();
			Drop(Icon(2), sponge);
			// Icon 2 on the sponge paints every wall with the third colour of COLOR_LIST.
			Assert.True(Object.FindObjectsOfType<Deco.Wall>().All(x => x.color == (Color)Models.Cookie.Decoration.COLOR_LIST[2]));
			Assert.True(One<Deco.Gauge>().canNext);

			Play("tap GaugeButtonOK", "wait 6");
			Assert.Equal(Process.WindowDoor, model.nowProcess);
			Assert.Equal(6, Panel().Length);
			var wall = model.subjectSelectedList.Single(x => x.StartsWith("walldeco") || x.StartsWith("windowdoor"));
			// Exactly one selected subject concerns the wall; when it asks for a window, that
			// window goes on the left so the answer check can count it.
			var window = wall.StartsWith("windowdoor") ? Requested("windowdoor") : 0;
			Drop(Icon(window), Cell(Side.Left, 18));
			// The right window takes a different icon: window 1 gives icon 2, and any other window
			// gives icon 1.
			Drop(Icon(window == 1 ? 2 : 1), Cell(Side.Right, 18));
			Assert.Equal(2, Placed().Length);
			// For window 0, the expected image name is "windowdoor01_left".
			Assert.Contains(Placed(), x => x.imageName == "windowdoor{0:D2}_left".Sprintf(window + 1));

			Play("tap GaugeButtonOK", "wait 6");
			Assert.Equal(Process.WallDeco, model.nowProcess);
			Assert.Equal(10, Panel().Length);
			var spots = new[] { 13, 15, 29, 31, 41, 43, 45, 47, 57, 59 };
			for (int i = 0; i < 10; i++) Drop(Icon(i), Cell(Side.Left, spots[i]));
			Assert.Equal(12, Placed().Length);
			Assert.True(One<Deco.Gauge>().canNext);

			Play("tap GaugeButtonOK", "wait 6");
			Assert.Equal(Process.Pillar, model.nowProcess);
			Assert.Equal(4, Panel().Length);
			Drop(Icon(1), sponge);
			// A single drop of icon 1 sets all three pillars to pillar02.
			Assert.Equal(3, Object.FindObjectsOfType<Deco.Pillar>().Count(x => x.imageName == "pillar02"));

			Play("tap GaugeButtonOK", "wait 6");
			Assert.Equal(Process.Roof, model.nowProcess);
			Assert.Equal(4, Panel().Length);
			Drop(Icon(Requested("roof")), sponge);
			Assert.Contains(model.subjectSelectedList, x => x == One<Deco.Roof>().imageName);

			Play("tap GaugeButtonOK", "wait 6");
			Assert.Equal(Process.Garden, model.nowProcess);
			Assert.Equal(5, Panel().Length);
			var garden = Requested("gardendeco");
			// The requested garden item comes first, then the next two, wrapping at 5; for
			// example, garden 4 gives 4, 0 and 1.
			foreach (var (item, spot) in new[] { (garden, 18), ((garden + 1) % 5, 20), ((garden + 2) % 5, 22) }) Drop(Icon(item), Cell(Side.Garden, spot));
			Assert.Equal(15, Placed().Length);

			// Complete: the house is judged against the three requested items, then the Result screen.
			Play("tap GaugeButtonOK", "wait 40");
			Assert.Equal(Process.Complete, model.nowProcess);
			Assert.Equal(Models.Common.Result.CorrectState.Three, Models.Common.Result.instance.correctState);
			Assert.NotNull(One<Assemblies.Common.Result.Container>());
			Assert.True(DAO.Prefs.GameDataPretendCookieHouse.GetLastPlayedTime() > 0);

			// The curtains and roulette run on their own, then the Reward screen stamps the card.
			Assert.True(PlayerLoop.RunUntil(() => One<Assemblies.Common.Reward.Container>() != null, 60));
			Assert.True(PlayerLoop.RunUntil(() => DAO.Prefs.GameDataReward.GetStampNum() == 1, 60));
		}

		[Fact]
		public void OkBeforeTheMinimumHoldsTheStepAndTheBasketTakesAPartBack()
		{
			ToWallColor();
			// With no colour chosen yet, OK keeps the step at WallColor.
			Play("tap GaugeButtonOK", "wait 3");
			Assert.Equal(Process.WallColor, model.nowProcess);
			Drop(Icon(0), One<Deco.Sponge>());
			Play("tap GaugeButtonOK", "wait 6");

			// One window where two are needed: OK holds the step and NG stays up.
			Drop(Icon(0), Cell(Side.Left, 22));
			Play("tap GaugeButtonOK", "wait 3");
			Assert.Equal(Process.WindowDoor, model.nowProcess);
			Assert.False(One<Deco.Gauge>().canNext);
			// An alpha of 1 means the NG button is shown.
			Assert.Equal(1f, One<Deco.GaugeButtonNG>().alpha);

			// A window over a taken cell is refused; the second one fills the gauge; no third fits.
			Drop(Icon(1), Cell(Side.Left, 22));
			Assert.Single(Placed());
			Drop(Icon(1), Cell(Side.Right, 18));
			Assert.True(One<Deco.Gauge>().canNext);
			Assert.Equal(0f, One<Deco.GaugeButtonNG>().alpha);
			// The gauge is full, so a third window is refused and the count stays at 2.
			Drop(Icon(2), Cell(Side.Right, 22));
			Assert.Equal(2, Placed().Length);

			// A placed window dropped in the basket is gone and the step is held again.
			Drop(Placed().Single(x => ((Deco.IconPut)x).side == Side.Right), One<Deco.Basket>());
			Assert.Single(Placed());
			Assert.False(One<Deco.Gauge>().canNext);
			Play("tap GaugeButtonOK", "wait 3");
			Assert.Equal(Process.WindowDoor, model.nowProcess);
		}

		[Fact]
		public void UnpaidPlayerTappingTheCookieHouseGetsThePurchaseDialog()
		{
			StartToTower();
			Play("tap ButtonCookie", "wait 5");
			Assert.NotNull(One<Assemblies.Common.PurchaseDialog.Container>());
			// A null Root means the Cookie scene never loaded.
			Assert.True(Assemblies.Cookie.Root.instance == null);
		}
	}
}
