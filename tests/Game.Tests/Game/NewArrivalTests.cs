using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Game.Tests.Framework;
using UnityEngine;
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
	public class NewArrivalTests : FrameworkTest, IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly List<string> queries = new List<string>();
		readonly string serverBefore = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		string answer;

		public NewArrivalTests()
		{
			DAO.Prefs.Base.Clear();
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(prefix);
			listener.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", prefix);
			new Thread(Serve) { IsBackground = true }.Start();
		}

		void Serve()
		{
			try {
				while (true) {
					var context = listener.GetContext();
					lock (queries) queries.Add(context.Request.Url.PathAndQuery);
					var body = Encoding.UTF8.GetBytes(answer);
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
			} catch (Exception) {
				// The listener was stopped.
			}
		}

		public new void Dispose()
		{
			listener.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverBefore);
			base.Dispose();
		}

		/// <summary>The request is answered on another thread, so frames run in real time until it is handled.</summary>
		static void Fetch()
		{
			NewArrival.instance.onCompleteGetNewArrivalList.Value = false;
			NewArrival.instance.GetInformationListFromServer();
			var deadline = DateTime.UtcNow.AddSeconds(10);
			while (!NewArrival.instance.onCompleteGetNewArrivalList.Value && DateTime.UtcNow < deadline) {
				PlayerLoop.RunFrame();
				Thread.Sleep(5);
			}
			Assert.True(NewArrival.instance.onCompleteGetNewArrivalList.Value);
		}

		[Fact]
		public void NewItemsGoFirstInTheHistoryAndAnUnchangedListReloadsIt()
		{
			var older = Enumerable.Range(1, 14).Select(i => i + "#Cake/Decoration/Histories#icon_item_special_" + i.ToString("D2")).ToList();
			Main.SetNewArrivalHistoryList(ResourceType.Cake, older);
			answer = "{\"is_updated\":true,\"output_timestamp\":1700000000,\"new_arrival_list\":["
				+ "{\"content_type\":2,\"resource_version\":20,\"resource_name\":\"Cake/NewArrival/Items01\",\"name\":\"icon_item_special_17\"},"
				+ "{\"content_type\":2,\"resource_version\":20,\"resource_name\":\"Cake/NewArrival/Items01\",\"name\":\"icon_plate_05\"}]}";

			Fetch();

			var expected = new[] { "20#Cake/NewArrival/Items01#icon_item_special_17", "20#Cake/NewArrival/Items01#icon_plate_05" }.Concat(older.Take(12)).ToList();
			Assert.Equal(expected, Main.GetNewArrivalHistoryList(ResourceType.Cake));
			Assert.True(NewArrival.instance.Exists(NewArrival.ContentType.Cake));
			Assert.True(DAO.Prefs.GameDataPretendCakeShop.GetNewArrival());
			Assert.True(DAO.Prefs.GameDataPretendCakeShop.GetShouldShowNewArrivalScreen());
			Assert.False(NewArrival.instance.Exists(NewArrival.ContentType.Ice));
			Assert.False(DAO.Prefs.GameDataPretendIceCream.GetNewArrival());
			Assert.Equal(1700000000, Main.GetUpdatedTimestampNewArrival());

			answer = "{\"is_updated\":false,\"output_timestamp\":1700000100,\"new_arrival_list\":[]}";
			Fetch();

			Assert.Contains("last_retrieve_timestamp=1700000000", queries.Last());
			Assert.Equal(expected, NewArrival.instance.GetInformationListFromCache(NewArrival.ContentType.Cake).Select(x => x.generateShortenName()));
			Assert.Equal(1700000000, Main.GetUpdatedTimestampNewArrival());
		}
	}
}
