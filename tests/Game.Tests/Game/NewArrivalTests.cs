/*
 * Runs NewArrival's server fetch against a LocalServer that returns a fixed JSON list. It then
 * checks the stored history for each content type, the per-game flags and the stored timestamp.
 * Fetch resets the completion flag before requesting, so the wait sees this call finish rather
 * than an earlier one. A second answer marked unchanged checks what the next request sends and
 * that the cached list stays the same.
 */
using System;
using System.Linq;
using Game.Tests.Framework;
using Xunit;
using Main = DAO.Prefs.GameDataMain;
using NewArrival = Models.Common.NewArrival;
using ResourceType = Models.Common.Resource.ContentType;

namespace Game.Tests.Game
{
	/// <summary>
	/// The new-arrival list from the server: new items come first in the stored history, at most
	/// 12 older ones follow, the game's new-arrival flags go up, and an unchanged answer reloads
	/// the stored history.
	/// </summary>
	public class NewArrivalTests : FrameworkTest
	{
		public NewArrivalTests()
		{
			DAO.Prefs.Base.Clear();
		}

		static void Fetch()
		{
			NewArrival.instance.onCompleteGetNewArrivalList.Value = false;
			NewArrival.instance.GetInformationListFromServer();
			Assert.True(LocalServer.RunUntil(() => NewArrival.instance.onCompleteGetNewArrivalList.Value));
		}

		[Fact]
		public void NewItemsGoFirstInTheHistoryAndAnUnchangedListReloadsIt()
		{
			using var server = new LocalServer();
			// History entries have the form version#resource#name; fourteen older cake entries are
			// stored so the cap of 12 has two to trim.
			var older = Enumerable.Range(1, 14).Select(i => i + "#Cake/Decoration/Histories#icon_item_special_" + i.ToString("D2")).ToList();
			Main.SetNewArrivalHistoryList(ResourceType.Cake, older);
			server.answers["/get/newArrival/list"] = "{\"is_updated\":true,\"output_timestamp\":1700000000,\"new_arrival_list\":["
				+ "{\"content_type\":2,\"resource_version\":20,\"resource_name\":\"Cake/NewArrival/Items01\",\"name\":\"icon_item_special_16\"},"
				+ "{\"content_type\":2,\"resource_version\":20,\"resource_name\":\"Cake/NewArrival/Items01\",\"name\":\"icon_plate_04\"}]}";

			Fetch();

			// The two new entries come first, then the first 12 of the 14 older ones, for 14
			// entries in all.
			var expected = new[] { "20#Cake/NewArrival/Items01#icon_item_special_16", "20#Cake/NewArrival/Items01#icon_plate_04" }.Concat(older.Take(12)).ToList();
			Assert.Equal(expected, Main.GetNewArrivalHistoryList(ResourceType.Cake));
			Assert.True(NewArrival.instance.Exists(NewArrival.ContentType.Cake));
			Assert.True(DAO.Prefs.GameDataPretendCakeShop.GetNewArrival());
			Assert.True(DAO.Prefs.GameDataPretendCakeShop.GetShouldShowNewArrivalScreen());
			Assert.False(NewArrival.instance.Exists(NewArrival.ContentType.Ice));
			Assert.False(DAO.Prefs.GameDataPretendIceCream.GetNewArrival());
			Assert.Equal(1700000000, Main.GetUpdatedTimestampNewArrival());

			server.answers["/get/newArrival/list"] = "{\"is_updated\":false,\"output_timestamp\":1700000100,\"new_arrival_list\":[]}";
			Fetch();

			// The request carries the timestamp from the first answer, 1700000000; the newer
			// 1700000100 in this answer is not stored, as the next assert shows.
			Assert.Contains("last_retrieve_timestamp=1700000000", server.requests.Last());
			Assert.Equal(expected, NewArrival.instance.GetInformationListFromCache(NewArrival.ContentType.Cake).Select(x => x.generateShortenName()));
			Assert.Equal(1700000000, Main.GetUpdatedTimestampNewArrival());
		}
	}
}
