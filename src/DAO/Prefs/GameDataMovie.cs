/*
 * Persists movie state in PreviewLabs PlayerPrefs. It keeps a last-played timestamp and a
 * new-arrival flag for both the regular and the free variant, plus a list of watched movie ids.
 * Each setter writes its key and then calls Flush, so every change is saved at once rather than
 * batched with later ones.
 */
using System.Collections.Generic;
using PLAYER_PREFS = PreviewLabs.PlayerPrefs;



namespace DAO.Prefs
{
	public class GameDataMovie : Base
	{
		/// <summary>
		/// With no stored value, the current timestamp is returned, so a first read reports "just
		/// now" instead of zero.
		/// </summary>
		public static float GetLastPlayedTime()
		{
			return PLAYER_PREFS.GetFloat(PREFS_KEY_LAST_PLAYED_TIME_MOVIE, (float)ZennoVik.Utilities.DateTime.currentTimestamp);
		}
		public static void SetLastPlayedTime()
		{
			PLAYER_PREFS.SetFloat(PREFS_KEY_LAST_PLAYED_TIME_MOVIE, ZennoVik.Utilities.DateTime.currentTimestamp);
			PLAYER_PREFS.Flush();
		}

		public static bool GetNewArrival()
		{
			return PLAYER_PREFS.GetBool(PREFS_KEY_NEW_ARRIVAL_MOVIE, false);
		}
		public static void SetNewArrival(bool newArrival)
		{
			PLAYER_PREFS.SetBool(PREFS_KEY_NEW_ARRIVAL_MOVIE, newArrival);
			PLAYER_PREFS.Flush();
		}

		public static float GetLastPlayedTimeForFree()
		{
			return PLAYER_PREFS.GetFloat(PREFS_KEY_LAST_PLAYED_TIME_FREE_MOVIE, (float)ZennoVik.Utilities.DateTime.currentTimestamp);
		}
		public static void SetLastPlayedTimeForFree()
		{
			PLAYER_PREFS.SetFloat(PREFS_KEY_LAST_PLAYED_TIME_FREE_MOVIE, ZennoVik.Utilities.DateTime.currentTimestamp);
			PLAYER_PREFS.Flush();
		}

		public static bool GetNewArrivalForFree()
		{
			return PLAYER_PREFS.GetBool(PREFS_KEY_NEW_ARRIVAL_FREE_MOVIE, false);
		}
		public static void SetNewArrivalForFree(bool newArrival)
		{
			PLAYER_PREFS.SetBool(PREFS_KEY_NEW_ARRIVAL_FREE_MOVIE, newArrival);
			PLAYER_PREFS.Flush();
		}

		public static List<int> GetWatchedMovieIdList()
		{
			return String2IntList(PLAYER_PREFS.GetString(PREFS_KEY_WATCHED_MOVIE_IDS, string.Empty));
		}

		public static bool WatchedMovie(int id)
		{
			return GetWatchedMovieIdList().Contains(id);
		}

		/// <summary>
		/// Read-modify-write: the whole list is loaded, the id is added only when it is absent so
		/// the ids stay unique, and the list is written back and flushed even when nothing changed.
		/// </summary>
		public static void SetWatchedMovieId(int id)
		{
			List<int> idList = GetWatchedMovieIdList();

			if (!idList.Contains(id))
			{
				idList.Add(id);
			}

			PLAYER_PREFS.SetString(PREFS_KEY_WATCHED_MOVIE_IDS, List2String(idList));
			PLAYER_PREFS.Flush();
		}
	}
}
