using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Arrange = Assemblies.LunchPlate.Arrange;
using LunchPlate = Models.LunchPlate.LunchPlate;

namespace Game.Tests.Jobs
{
	/// <summary>A lunch plate arranged for a friend, played through the host's loop.</summary>
	public class LunchPlateTests : HostSession
	{
		static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

		static bool Shown<T>() where T : Component => All<T>().Any(x => x.gameObject.activeInHierarchy);

		/// <summary>Behind the purchase check: the floor the Tower would have chosen, the scene loaded, Next before a friend (nothing happens), a friend dragged onto the desk, Next, the order, the plate.</summary>
		void ToPlate()
		{
			Models.Main.Tower.instance.selectFloorName = "LunchPlate";
			Player.Boot("LunchPlate");
			Play("wait 8", "tap ButtonNext", "wait 3");
			Assert.True(Shown<Assemblies.LunchPlate.Choice.Container>());
			Play("drop CharaIcon Desk", "wait 1", "tap ButtonNext", "wait 10");
			Assert.True(Shown<Assemblies.LunchPlate.Subject.Container>());
			Play("tap ButtonNext", "wait 10");
		}

		/// <summary>Drags the tray's icon (kind, id) onto a target of that kind, as `drop` does.</summary>
		void Put(string kind, int id, System.Func<Arrange.Target, bool> target)
		{
			var icon = All<Arrange.Icon>().First(x => x.kind == kind && x.id == id);
			Assert.True(PointerInput.Drop(icon.gameObject, All<Arrange.Target>().First(x => x.kind == kind && target(x)).gameObject));
			PlayerLoop.Run(Player.SETTLE_SECONDS);
		}

		void PutAt(string kind, int id, int idx) { Put(kind, id, x => x.idx == idx); }

		static (string kind, int id) Dish(int board)
		{
			var name = LunchPlate.instance.subjectSelectedList[board];
			return (name.Substring(0, name.IndexOf('_')), int.Parse(name.Substring(name.Length - 2)));
		}

		/// <summary>Fills the plate (two mains, one large, six small places) with the ordered dishes when asked, else with others.</summary>
		void Arrange(bool asOrdered)
		{
			var main = Dish(0).id;
			var large = Dish(1).id;
			var sub = Dish(2);
			int Other(int ordered, int i) => ordered == i ? 9 : i;
			Put("main", asOrdered ? main : Other(main, 1), x => x.position.y > 0);
			Put("main", Other(main, 2), x => x.position.y < 0);
			Play("tap ButtonNext", "wait 6");
			PutAt("large", asOrdered ? large : large == 1 ? 2 : 1, 0);
			Play("tap ButtonNext", "wait 6");
			var first = 0;
			if (asOrdered && sub.kind == "medium") {
				PutAt("medium", sub.id, 0);
				first = 2;
			} else if (asOrdered) {
				PutAt("small", sub.id, first++);
			}
			for (int i = first, small = 1; i < 6; i++, small++) {
				if (sub.kind == "small" && small == sub.id) small++;
				PutAt("small", small, i);
			}
			Assert.Equal(first == 2 ? 8 : 9, All<Arrange.ItemImage>().Length);
			Play("tap ButtonNext");
		}

		[Fact]
		public void TheFriendGetsTheOrderedPlateAStampIsSavedAndHomeReachesTheTower()
		{
			ToPlate();
			// The last friend in the row (Ribbon) was dragged onto the desk; her order has three dishes.
			Assert.Equal(Models.LunchPlate.Enumerates.Charactor.Ribbon, LunchPlate.instance.charactor);
			Assert.Equal("LunchPlate/Arrange/plate_05", All<Arrange.PlateImage>().Single().imageName);
			Assert.Equal(new[] { "main", "large" }, new[] { Dish(0).kind, Dish(1).kind });
			Assert.Contains(Dish(2).kind, new[] { "medium", "small" });

			Arrange(asOrdered: true);
			Assert.True(PlayerLoop.RunUntil(Shown<Assemblies.LunchPlate.Ending.Charactor>, 40f));
			// All three boards judged right: the friend eats at her own table.
			Assert.Equal(3, LunchPlate.instance.correct);
			Assert.Equal("LunchPlate/Ending/bg_ribbon", All<Assemblies.LunchPlate.Ending.Background>().Single().imageName);
			Assert.Equal("ribbon_01", All<Assemblies.LunchPlate.Ending.Charactor>().Single().imageName);

			Assert.True(PlayerLoop.RunUntil(() => DAO.Prefs.GameDataReward.GetStampNum() == 1, 30f));
			Assert.True(Shown<Assemblies.Common.Reward.Container>());
			Assert.True(DAO.Prefs.GameDataPretendLunchPlate.GetLastPlayedTime() > 0);
			// unpaid: the purchase dialog, closed, leaves the home button, and its dialog goes back to the Tower
			Play("wait 30");
			Play(GameLink("close"), "wait 2", "tap ButtonHome", "wait 2", "tap もどる", "wait 30");
			Assert.Equal("Main", SceneManager.GetActiveScene().name);
			Assert.NotNull(Player.Find("ButtonLunchPlate"));
		}

		[Fact]
		public void AtFiveHundredStampsAWrongPlateEndsWithFinishReplayAndHome()
		{
			DAO.Prefs.GameDataReward.PutStampNum(500);
			ToPlate();
			Arrange(asOrdered: false);
			Assert.True(PlayerLoop.RunUntil(Shown<Assemblies.LunchPlate.Ending.Charactor>, 40f));
			Assert.Equal(0, LunchPlate.instance.correct);
			Assert.Equal("LunchPlate/Ending/bg_common", All<Assemblies.LunchPlate.Ending.Background>().Single().imageName);

			Play("wait 5");
			Assert.True(Shown<Assemblies.Common.UI.ButtonHome>());
			Assert.False(Shown<Assemblies.Common.Reward.Container>());
			Assert.Equal(500, DAO.Prefs.GameDataReward.GetStampNum());
			// Replay starts a new round with the choice of a friend.
			Play("tap ButtonReplay", "wait 5");
			Assert.True(Shown<Assemblies.LunchPlate.Choice.Container>());
		}

		[Fact]
		public void AnItemDroppedOffEveryTargetGoesBack()
		{
			ToPlate();
			var icon = All<Arrange.Icon>().First(x => x.kind == "main" && x.id == 1);
			var home = icon.position;
			// Up and away from the plate, and let go there.
			Assert.True(PointerInput.Drag(icon.gameObject, new Vector2(-100, 100)));
			// The plate was asked and found no target under the finger.
			Assert.EndsWith("LunchPlate/Arrange/SE_Incorrect", ZennoVik.Libraries.ResourceLoader.instance.GetAudioSource("SE").clip.name);
			PlayerLoop.Run(Player.SETTLE_SECONDS);
			Assert.Equal(home, icon.position);
			Assert.Empty(All<Arrange.ItemImage>());
			Assert.Empty(All<Arrange.GhostItem>());
			Assert.Equal(0f, All<Arrange.ButtonNext>().Single().alpha);
		}

		[Fact]
		public void AnUnpaidPlayerFindsTheLunchPlateLockedAndIsOfferedThePurchase()
		{
			StartToTower();
			var button = Player.Find("ButtonLunchPlate").GetComponent<Assemblies.Main.Tower.ButtonLunchPlate>();
			Assert.Equal("btn_lunch_lock", button.imageName);

			Play("tap ButtonLunchPlate", "wait 3");
			var dialog = All<Assemblies.Common.PurchaseDialog.Container>().Single();
			Assert.Equal(2, dialog.mode);
			Assert.Equal("Main", SceneManager.GetActiveScene().name);
			Assert.Empty(All<Assemblies.LunchPlate.Root>());
		}
	}
}
