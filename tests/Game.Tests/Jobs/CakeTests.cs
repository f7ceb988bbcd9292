using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Cake = DAO.Prefs.GameDataPretendCakeShop;
using CreamColor = Models.Cake.Enumerates.CreamColor;
using Deco = Assemblies.Cake.Decoration;

namespace Game.Tests.Jobs
{
	/// <summary>Make a cake, and the common game end: new arrivals, stamps and shelves.</summary>
	public class CakeTests : HostSession
	{
		static T One<T>() where T : Component => Player.Find(typeof(T).Name)?.GetComponent<T>();

		static string Subject(int i) => Cake.GetSubjectExclude(i)[0];

		/// <summary>The decoration icon showing that item (the left area lists icon_item_special_01 ... 16 in order).</summary>
		static string Icon(string item) => "DecoIcon#" + (int.Parse(item.Substring(item.Length - 2)) - 1);

		/// <summary>Subject -> Choice (swiped once to the left: Heart) -> RubCream, the cream chosen and rubbed to the Decoration screen.</summary>
		void ToDecoration(CreamColor cream)
		{
			Play("wait 10", "tap ButtonNext", "wait 6", "drag SpongeArea -300 0", "wait 6", "tap ButtonNext", "wait 10");
			Assert.Equal(Models.Cake.Enumerates.CakeShape.Heart, Models.Cake.Cake.instance.shape);
			CreamAndRub(cream);
		}

		/// <summary>
		/// The cream's icon (the tray lists them from Orange in order) dropped on the sponge, Next, then the knife's strokes on
		/// the sponge (a stroke inside the blank 100-pixel sponge) until the cream is spread and Decoration shows a cake of that colour.
		/// </summary>
		void CreamAndRub(CreamColor cream)
		{
			Play("drop CreamIcon#" + ((int)cream - 1) + " Sponge", "wait 3", "tap ButtonNext", "wait 3");
			for (int i = 0; i < 200 && One<Deco.Container>() == null; i++) Play("drag Sponge 48 0");
			Assert.NotNull(One<Deco.Container>());
			Play("wait 8");
			Assert.Equal(ZennoVik.Utilities.ColorParser.RGB(Models.Cake.Cake.instance.CreamColorHexCode(cream)), One<Deco.CakeBase>().color);
		}

		/// <summary>The result roulette's smiling characters.</summary>
		static int Smiling()
		{
			Func<string, int> showing = face => One<Assemblies.Common.Result.Container>().GetComponentsInChildren<Assemblies.Common.Result.Chara>().Count(x => x.imageName.StartsWith(face));
			Assert.True(PlayerLoop.RunUntil(() => showing("good_") + showing("bad_") == 9, 30));
			return showing("good_");
		}

		int Decorated() => Player.Find("CakeBase").GetComponentsInChildren<Deco.TargetHole>().Count(x => x.imageName != "target_hole");

		[Fact]
		public void UnpaidPlayerTappingTheCakeGetsThePurchaseDialog()
		{
			StartToTower();
			var verified = server.requestLog.Count(x => x.Contains("/get/verify"));
			Play("tap ButtonCake", "wait 5");
			Assert.True(server.requestLog.Count(x => x.Contains("/get/verify")) > verified);
			Assert.False(DAO.Prefs.Purchasing.IsValidStatus());
			Assert.NotNull(One<Assemblies.Common.PurchaseDialog.Container>());
			Assert.True(Assemblies.Cake.Root.instance == null);
		}

		/// <summary>Decoration: twelve holes (requested decorations first when asked), a plate (the requested one when asked), a side, Finish.</summary>
		void Decorate(bool requested)
		{
			var first = requested ? new[] { Subject(0), Subject(1) } : new string[0];
			var items = first.Concat(Enumerable.Range(1, 16).Select(i => "icon_item_special_" + i.ToString("D2")))
				.Where(x => requested || !new[] { Subject(0), Subject(1) }.Contains(x)).Distinct().Take(12).ToList();
			for (int i = 0; i < items.Count; i++) Play("drop " + Icon(items[i]) + " TargetHole#" + i, "wait 4");
			Assert.Equal(12, Decorated());
			var plate = int.Parse(Subject(2).Substring(Subject(2).Length - 2)) - 1;
			Play("tap ButtonNext", "wait 5", "drop DecoPlate#" + (requested ? plate : (plate + 1) % 4) + " CakeBase", "wait 4",
				"tap ButtonNext", "wait 5", "drop DecoSide#1 CakeBase", "wait 4", "tap ButtonNext", "wait 30");
		}

		[Fact]
		public void ACakeMadeWithEveryRequestedItemEarnsAStampAndEndGoesHome()
		{
			Player.Boot("Cake");
			ToDecoration(CreamColor.Purple);
			Decorate(true);
			Assert.Equal(Models.Common.Result.CorrectState.Three, Models.Common.Result.instance.correctState);
			Assert.NotNull(One<Assemblies.Common.Result.Container>());
			Assert.Equal(9, Smiling());

			Play("wait 30");
			Assert.Equal(1, DAO.Prefs.GameDataReward.GetStampNum());
			// unpaid: the purchase dialog, closed, leaves the home button
			Assert.NotNull(One<Assemblies.Common.PurchaseDialog.Container>());
			Play(GameLink("close"), "wait 2", "tap ButtonHome", "wait 2", "tap もどる", "wait 30");
			Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.NotNull(Player.Find("ButtonCake"));
			PreviewLabs.PlayerPrefs.Reload();
			Assert.Equal(1, DAO.Prefs.GameDataReward.GetStampNum());
			// the collection opens after the round, with its home button
			Play("tap ButtonReward", "wait 5");
			Assert.NotNull(One<Assemblies.Common.UI.ButtonHome>());
			Assert.Empty(exceptions);
		}

		[Fact]
		public void NextWaitsForACreamAndADecorationOutsideEveryHoleIsNotPlaced()
		{
			Player.Boot("Cake");
			Play("wait 10", "tap ButtonNext", "wait 6", "tap ButtonNext", "wait 10");
			// Next before a cream is chosen does nothing: the cream chosen after it still colours the cake
			Play("tap ButtonNext", "wait 3");
			CreamAndRub(CreamColor.Pink);
			// far below the cake, among the icons: no hole takes it, and Next stays hidden
			Play("drop DecoIcon#0 DecoIcon#15", "wait 4");
			Assert.Equal(0, Decorated());
			Play("tap ButtonNext", "wait 3");
			Assert.Null(One<Deco.DecoPlate>());
			Play("drop DecoIcon#0 TargetHole#0", "wait 4");
			Assert.Equal(1, Decorated());
		}

		[Fact]
		public void NewArrivalsBadgeTheCakeAndBecomeTheRoundsRequestedItems()
		{
			StartToTower();
			Assert.NotNull(Player.Find("ButtonCake").GetComponentInChildren<Assemblies.Main.Tower.NewArrival>());
			Play("tap ButtonCake", "wait 5");
			Play(GameLink("close"), "wait 2");
			Assert.True(Cake.GetShouldShowNewArrivalScreen());
			// behind the purchase check, as a subscriber goes on
			Models.Main.Tower.instance.selectFloorName = "Cake";
			Assemblies.Main.Root.instance.ShowContainer<Assemblies.Common.Download.Container>();
			Play("wait 20");
			Assert.NotNull(One<Assemblies.Common.NewArrival.Container>());
			Play("tap ItemLid", "wait 30");
			Assert.NotNull(One<Assemblies.Common.NewArrivalShelf.Container>());
			Play("tap ButtonNext", "wait 10");
			Assert.NotNull(One<Assemblies.Common.Subject.Container>());
			var news = new[] { "icon_item_special_13", "icon_item_special_14", "icon_item_special_15", "icon_item_special_16", "icon_plate_03", "icon_plate_04" };
			Assert.All(Enumerable.Range(0, 3), i => Assert.Contains(Subject(i), news));
			Assert.Equal(Models.Cake.Cake.instance.subjectSelectedList, Enumerable.Range(0, 3).Select(Subject));
			Assert.False(Cake.GetNewArrival());
			Assert.False(Cake.GetShouldShowNewArrivalScreen());
			// the tray offers the new items: a cake made with them scores three
			ToDecoration(CreamColor.Yellow);
			Decorate(true);
			Assert.Equal(Models.Common.Result.CorrectState.Three, Models.Common.Result.instance.correctState);
		}

		[Fact]
		public void TheTowersRewardButtonShowsBothShelvesAndAgainAfterHome()
		{
			StartToTower();
			DAO.Prefs.GameDataReward.PutStampNum(12);
			Play("tap ButtonReward", "wait 5");
			var reward = Assemblies.Common.Reward.Container.instance;
			Assert.True(reward.rpRewardNormalEnabled.Value);
			Assert.False(reward.rpRewardSpecialEnabled.Value);
			var items = Player.Find("RewardNormalRoot").GetComponentsInChildren<Assemblies.Common.Reward.RewardNormalItem>().OrderBy(x => x.index).ToList();
			Assert.Equal(19, items.Count);
			Assert.Equal(new[] { 1f, 1f, 1f, 0f }, items.Take(4).Select(x => x.alpha));
			Play("tap RewardNormalButtonNext", "wait 5");
			Assert.True(reward.rpRewardSpecialEnabled.Value);
			Assert.False(reward.rpRewardNormalEnabled.Value);
			Assert.Equal(12, DAO.Prefs.GameDataReward.GetStampNum());
			Play("tap RewardSpecialButtonPrev", "wait 5");
			Assert.True(reward.rpRewardNormalEnabled.Value);
			Assert.False(reward.rpRewardSpecialEnabled.Value);
			// home from the special shelf, and the collection a second time
			Play("tap RewardNormalButtonNext", "wait 5", "tap ButtonHome", "wait 5");
			Assert.NotNull(Player.Find("ButtonReward"));
			Play("tap ButtonReward", "wait 5");
			Assert.NotSame(reward, Assemblies.Common.Reward.Container.instance);
			Assert.True(Assemblies.Common.Reward.Container.instance.rpRewardNormalEnabled.Value);
			Assert.NotNull(One<Assemblies.Common.UI.ButtonHome>());
			Assert.Empty(exceptions);
		}

		[Fact]
		public void TheFifthStampOpensAPresentBoxAndPutsItsItemOnTheShelf()
		{
			DAO.Prefs.GameDataReward.PutStampNum(4);
			Player.Boot("Cake");
			ToDecoration(CreamColor.Orange);
			Decorate(false);
			Assert.Equal(Models.Common.Result.CorrectState.Nothing, Models.Common.Result.instance.correctState);
			Assert.Equal(2, Smiling());
			Play("wait 20");
			Assert.NotNull(One<Assemblies.Common.Reward.PresentBoxRoot>());
			Play("wait 20");
			Assert.Equal(5, DAO.Prefs.GameDataReward.GetStampNum());
			var item = Player.Find("RewardNormalRoot").GetComponentsInChildren<Assemblies.Common.Reward.RewardNormalItem>().Single(x => x.index == 1);
			Assert.False(item.shouldAppear);
			Assert.Equal(new Vector2(-572f, 308f), (Vector2)item.position); // its place on the shelf
		}

		[Fact]
		public void AtFiveHundredStampsTheEndOffersAnUnpaidPlayerThePurchaseDialogAndHome()
		{
			DAO.Prefs.GameDataReward.PutStampNum(500);
			Player.Boot("Cake");
			ToDecoration(CreamColor.Purple);
			Decorate(true);
			Play("wait 30");
			Assert.NotNull(One<Assemblies.Common.PurchaseDialog.Container>());
			Assert.Null(One<Assemblies.Common.Reward.Container>());
			Play(GameLink("close"), "wait 3");
			Assert.NotNull(Player.Find("ButtonHome"));
			Assert.False(One<Assemblies.Common.Result.ButtonReplay>().eventReceivable);
			Assert.Equal(500, DAO.Prefs.GameDataReward.GetStampNum());
		}
	}
}
