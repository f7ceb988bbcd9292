/*
 * Provides typed getters and setters over PlayerPrefs for app-wide values. These cover the asset
 * cleanup flag, bundle versions per content type and locale, shown notification ids, the run
 * count, the kids timer, the last free movie, new-arrival data and resource-list retrieve
 * timestamps. Every setter flushes right after writing. Getters return -1 for never-stored
 * versions, timestamps and movie ids, and 0 for the run count and the timer.
 */
using System;
using System.Collections.Generic;

using PreviewLabs;

using ZennoVik;
using static Models.Common.Resource;

namespace DAO.Prefs {
	public class GameDataMain : Base
	{
		public static void PutClearedOldAssetBundles()
		{
			PlayerPrefs.SetBool(PREFS_KEY_CLEARED_OLD_ASSET_BUNDLES, true);
			PlayerPrefs.Flush();
		}
		
		public static bool GetClearedOldAssetBundles()
		{
			return PlayerPrefs.GetBool(PREFS_KEY_CLEARED_OLD_ASSET_BUNDLES, false);
		}
		
		public static int GetLoadedAssetBundleVersion(ContentType contentType, ZennoVik.Libraries.I18N.Locale locale)
		{
			// For Cake, the key is "LOADED_ASSET_BUNDLE_VERSION_CAKE_" followed by the locale's
			// enum name, and -1 means no version is stored.
			return PlayerPrefs.GetInt(PREFS_KEY_LOADED_ASSET_BUNDLE_VERSION_MAP[contentType].Sprintf(locale.ToString()), -1);
		}
		
		public static void SetLoadedAssetBundleVersion(ContentType contentType, ZennoVik.Libraries.I18N.Locale locale, int version)
		{
			PlayerPrefs.SetInt(PREFS_KEY_LOADED_ASSET_BUNDLE_VERSION_MAP[contentType].Sprintf(locale.ToString()), version);
			PlayerPrefs.Flush();
		}
		
		/// <summary>
		/// Reads the list, appends the id if absent and writes the whole list back. With "4,9"
		/// stored, adding 12 stores "4,9,12", while adding 9 rewrites "4,9" unchanged.
		/// </summary>
		public static void AddShownNotificationId(int id)
		{
			List<int> list = GetShownNotificationIdList();
			
			if (!list.Contains(id))
			{
				list.Add(id);
			}
			
			PlayerPrefs.SetString(PREFS_KEY_SHOWN_NOTIFICATION_IDS, List2String(list));
			PlayerPrefs.Flush();
		}
		
		public static List<int> GetShownNotificationIdList()
		{
			return String2IntList(PlayerPrefs.GetString(PREFS_KEY_SHOWN_NOTIFICATION_IDS, string.Empty));
		}
		
		/// <summary>
		/// Works as read, increment, write: starting from the default 0, the first call stores 1.
		/// </summary>
		public static void IncrementAppRunTimes()
		{
			PlayerPrefs.SetInt(PREFS_KEY_APP_RUN_TIMES, GetAppRunTimes() + 1);
			PlayerPrefs.Flush();
		}
		
		public static int GetAppRunTimes()
		{
			return PlayerPrefs.GetInt(PREFS_KEY_APP_RUN_TIMES, 0);
		}
		
		public static int GetKidsTimerValue()
		{
			return PlayerPrefs.GetInt(PREFS_KEY_KIDSTIMER_VALUE, 0);
		}
		
		public static void SetKidsTimerValue(int value)
		{
			PlayerPrefs.SetInt(PREFS_KEY_KIDSTIMER_VALUE, value);
			PlayerPrefs.Flush();
		}
		
		public static int GetLastPlayedFreeMovieId()
		{
			return PlayerPrefs.GetInt(PREFS_KEY_LAST_PLAYED_FREE_MOVIE_ID, -1);
		}
		
		public static void SetLastPlayedFreeMovieId(int movieId)
		{
			PlayerPrefs.SetInt(PREFS_KEY_LAST_PLAYED_FREE_MOVIE_ID, movieId);
			PlayerPrefs.Flush();
		}
		
		public static int GetUpdatedTimestampNewArrival()
		{
			return PlayerPrefs.GetInt(PREFS_KEY_UPDATED_TIMESTAMP_NEW_ARRIVAL, -1);
		}
		
		public static void SetUpdatedTimestampNewArrival(int timestamp)
		{
			PlayerPrefs.SetInt(PREFS_KEY_UPDATED_TIMESTAMP_NEW_ARRIVAL, timestamp);
			PlayerPrefs.Flush();
		}
		
		public static List<string> GetNewArrivalHistoryList(ContentType contentType)
		{
			// Throws KeyNotFoundException for Tower or Movie, because the history key map has no
			// entry for them.
			return String2StringList(PlayerPrefs.GetString(PREFS_KEY_NEW_ARRIVAL_HISTORY_LIST_MAP[contentType], string.Empty));
		}
		
		public static void SetNewArrivalHistoryList(ContentType contentType, List<string> newArrivalHistoryList)
		{
			// Replaces the whole stored list, and any empty entries are dropped when it is read
			// back.
			PlayerPrefs.SetString(PREFS_KEY_NEW_ARRIVAL_HISTORY_LIST_MAP[contentType], List2String(newArrivalHistoryList));
			PlayerPrefs.Flush();
		}
		
		public static int GetResourceListRetrieveTimestamp(ContentType contentType)
		{
			return PlayerPrefs.GetInt(PREFS_KEY_LAST_RETRIEVE_TIMESTAMP_RESOURCE_LIST_MAP[contentType], -1);
		}
		
		public static void SetResourceListRetrieveTimestamp(ContentType contentType, int timestamp)
		{
			PlayerPrefs.SetInt(PREFS_KEY_LAST_RETRIEVE_TIMESTAMP_RESOURCE_LIST_MAP[contentType], timestamp);
			PlayerPrefs.Flush();
		}
	}
}
