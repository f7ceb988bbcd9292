/*
 * Seeds each pretend game's stored exclude lists, runs that game model's Initialize and reads
 * subjectSelectedList. It then checks that the same picks were stored back as the three per-board
 * entries. Helpers build numbered item names and the complement of a kept set. The constructor
 * clears stored prefs so one test's lists cannot leak into the next.
 */
using System.Collections.Generic;
using System.Linq;
using DAO.Prefs;
using Game.Tests.Framework;
using Xunit;

namespace Game.Tests.Game
{
	/// <summary>
	/// Each game asks for one item per board from its own lists, never one the previous rounds
	/// stored as excluded, and stores this round's items as the answer key the boards read back.
	/// Here every item but one (two for the cake's shared board list) is excluded, so the picks
	/// are known.
	/// </summary>
	public class GameModelTests : FrameworkTest
	{
		public GameModelTests()
		{
			// xUnit makes a new instance for each test, so this clear runs before every test.
			Base.Clear();
		}

		static List<string> Names(string format, int count)
		{
			// Names("icon_plate_{0:D2}", 4) yields icon_plate_01 to icon_plate_04; D2 pads to two
			// digits, so 10 stays icon_plate_10.
			return Enumerable.Range(1, count).Select(i => string.Format(format, i)).ToList();
		}

		static List<string> AllBut(List<string> all, params string[] keep)
		{
			// Except also drops duplicates. With the unique names built here it only removes the
			// kept entries: 20 flavours minus flavor_07 leaves 19.
			return all.Except(keep).ToList();
		}

		static void AssertAnswerKey(System.Func<int, List<string>> getSubjectExclude, List<string> picked)
		{
			for (int i = 0; i < 3; i++) {
				// Each board's stored list must read back as exactly one item, this round's pick
				// for that board.
				Assert.Equal(new[] { picked[i] }, getSubjectExclude(i));
			}
		}

		[Fact]
		public void IceAsksForAFlavourACupAndATopping()
		{
			GameDataPretendIceCream.PutSubjectExclude(
				AllBut(Names("flavor_{0:D2}", 20), "flavor_07"),
				AllBut(Names("icon_cup_{0:D2}", 6), "icon_cup_03"),
				AllBut(Names("small_{0:D2}", 10).Concat(Names("large_{0:D2}", 5)).ToList(), "large_02"));

			Models.Ice.Ice.instance.Initialize();

			var picked = Models.Ice.Ice.instance.subjectSelectedList;
			Assert.Equal(new[] { "flavor_07", "icon_cup_03", "large_02" }, picked);
			AssertAnswerKey(GameDataPretendIceCream.GetSubjectExclude, picked);
		}

		[Fact]
		public void CakeAsksForTwoDifferentDecorationsAndAPlate()
		{
			var specials = Names("icon_item_special_{0:D2}", 16);
			GameDataPretendCakeShop.PutSubjectExclude(
				AllBut(specials, "icon_item_special_05", "icon_item_special_09"),
				new List<string>(),
				AllBut(Names("icon_plate_{0:D2}", 4), "icon_plate_02"));

			Models.Cake.Cake.instance.Initialize();

			var picked = Models.Cake.Cake.instance.subjectSelectedList;
			// The two decorations may come back in either order, so they are sorted before
			// comparing.
			Assert.Equal(new[] { "icon_item_special_05", "icon_item_special_09" }, picked.Take(2).OrderBy(x => x));
			Assert.Equal("icon_plate_02", picked[2]);
			AssertAnswerKey(GameDataPretendCakeShop.GetSubjectExclude, picked);
		}

		[Fact]
		public void CookieHouseAsksForARoofAWallPartAndAGardenPart()
		{
			GameDataPretendCookieHouse.PutSubjectExclude(
				AllBut(Names("roof{0:D2}", 4), "roof04"),
				AllBut(Names("walldeco{0:D2}_left", 10).Concat(Names("windowdoor{0:D2}_left", 6)).ToList(), "windowdoor02_left"),
				AllBut(Names("gardendeco{0:D2}", 5), "gardendeco01"));

			Models.Cookie.Decoration.instance.Initialize();

			var picked = Models.Cookie.Decoration.instance.subjectSelectedList;
			Assert.Equal(new[] { "roof04", "windowdoor02_left", "gardendeco01" }, picked);
			AssertAnswerKey(GameDataPretendCookieHouse.GetSubjectExclude, picked);
		}

		[Fact]
		public void LunchPlateAsksForAMainALargeAndASideDish()
		{
			GameDataPretendLunchPlate.PutSubjectExclude(
				AllBut(Names("main_icon_{0:D2}", 10), "main_icon_10"),
				AllBut(Names("large_icon_{0:D2}", 4), "large_icon_01"),
				AllBut(Names("medium_icon_{0:D2}", 6).Concat(Names("small_icon_{0:D2}", 9)).ToList(), "small_icon_03"));

			Models.LunchPlate.LunchPlate.instance.Initialize();

			var picked = Models.LunchPlate.LunchPlate.instance.subjectSelectedList;
			Assert.Equal(new[] { "main_icon_10", "large_icon_01", "small_icon_03" }, picked);
			AssertAnswerKey(GameDataPretendLunchPlate.GetSubjectExclude, picked);
		}
	}
}
