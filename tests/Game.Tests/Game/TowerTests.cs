/*
 * Writes last-played times and new-arrival flags into prefs and runs Tower's
 * InitializeFloorStatuses. Each floor's status is then read from floorStatuses, indexed by its
 * Floor value. The cases pin the thirty-day sleep cut-off and show a new-arrival flag taking
 * precedence over sleep until it is cleared.
 */
using Game.Tests.Framework;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;
using Tower = Models.Main.Tower;

namespace Game.Tests.Game
{
	public class TowerTests : FrameworkTest
	{
		/// <summary>
		/// Seconds in a day, kept as float to match the float timestamps written with SetFloat.
		/// </summary>
		const float DAY = 24 * 60 * 60;

		public TowerTests()
		{
			DAO.Prefs.Base.Clear();
		}

		static Tower.FloorStatus StatusOf(Tower.Floor floor)
		{
			return Tower.instance.floorStatuses[(int)floor];
		}

		[Fact]
		public void AFloorSleepsOnceThirtyDaysPassUnplayed()
		{
			float now = ZennoVik.Utilities.DateTime.currentTimestamp;
			// 31 unplayed days lies past the cut-off and 29 falls short, so the limit sits between
			// them.
			Prefs.SetFloat("LAST_PLAYED_TIME_CAKE", now - 31 * DAY);
			Prefs.SetFloat("LAST_PLAYED_TIME_ICE", now - 29 * DAY);
			DAO.Prefs.GameDataPretendCookieHouse.SetLastPlayedTime();

			Tower.instance.InitializeFloorStatuses();

			Assert.Equal(Tower.FloorStatus.Sleep, StatusOf(Tower.Floor.Cake));
			Assert.Equal(Tower.FloorStatus.Normal, StatusOf(Tower.Floor.Ice));
			Assert.Equal(Tower.FloorStatus.Normal, StatusOf(Tower.Floor.CookieHouse));
			// Never played counts from now.
			Assert.Equal(Tower.FloorStatus.Normal, StatusOf(Tower.Floor.LunchPlate));
		}

		[Fact]
		public void ANewArrivalOutranksSleepAndIsClearedWithItsFlag()
		{
			float now = ZennoVik.Utilities.DateTime.currentTimestamp;
			Prefs.SetFloat("LAST_PLAYED_TIME_LUNCH", now - 40 * DAY);
			DAO.Prefs.GameDataPretendLunchPlate.SetNewArrival(true);
			DAO.Prefs.GameDataMovie.SetNewArrival(true);

			Tower.instance.InitializeFloorStatuses();
			Assert.Equal(Tower.FloorStatus.NewArrival, StatusOf(Tower.Floor.LunchPlate));
			Assert.Equal(Tower.FloorStatus.NewArrival, StatusOf(Tower.Floor.Movie));
			Assert.Equal(Tower.FloorStatus.Normal, StatusOf(Tower.Floor.Cake));

			DAO.Prefs.GameDataPretendLunchPlate.SetNewArrival(false);
			Tower.instance.InitializeFloorStatuses();
			// With the flag cleared, the floor's forty unplayed days now show as Sleep.
			Assert.Equal(Tower.FloorStatus.Sleep, StatusOf(Tower.Floor.LunchPlate));
		}
	}
}
