/*
 * Serves as the shared base for the preference data-access classes. It holds the storage key
 * names, maps from content type to per-type keys, and helpers that turn int or string lists into
 * comma-joined strings and back. Subclasses read and write values through PreviewLabs PlayerPrefs
 * using these keys. Clear wipes every stored preference and Remove deletes a single key.
 */
using PreviewLabs;

using System;
using System.Collections.Generic;

using ZennoVik;
using ZennoVik.Libraries;

using static Models.Common.Resource;
using static Models.Common.Purchasing;

namespace DAO.Prefs {
	public class Base
	{
		/// <summary>
		/// Stored as a bool flag, and GameDataMain only ever writes true to it.
		/// </summary>
		protected const string PREFS_KEY_CLEARED_OLD_ASSET_BUNDLES            = "CLEARED_OLD_ASSET_BUNDLES";
		protected const string PREFS_KEY_LOADED_ASSET_ARCHIVE_VERSION         = "LOADED_ASSET_ARCHIVE_VERSION_";
		protected const string PREFS_KEY_LOADED_ASSET_BUNDLE_VERSION          = "LOADED_ASSET_BUNDLE_VERSION_";
		/// <summary>
		/// Holds a comma-joined id list built by List2String.
		/// </summary>
		protected const string PREFS_KEY_SHOWN_NOTIFICATION_IDS               = "SHOWN_NOTIFICATION_IDS";
		protected const string PREFS_KEY_APP_RUN_TIMES                        = "APP_RUN_TIMES";
		protected const string PREFS_KEY_FULL_ACCESS_AUTHORITY                = "FULL_ACCESS_AUTHORITY";
		protected const string PREFS_KEY_REMAIN_TRIAL_TIMES                   = "REMAIN_TRIAL_TIMES";
		protected const string PREFS_KEY_KIDSTIMER_VALUE                      = "KIDSTIMER_VALUE";
		protected const string PREFS_KEY_PAID_PRODUCT                         = "PAID_PRODUCT";
		
		protected const string PREFS_KEY_LAST_PLAYED_FREE_MOVIE_ID            = "LAST_PLAYED_FREE_MOVIE_ID";
		
		/// <summary>
		/// The stored key string has a LAST_ prefix that the constant's name lacks; the string
		/// value is what is actually written.
		/// </summary>
		protected const string PREFS_KEY_UPDATED_TIMESTAMP_NEW_ARRIVAL        = "LAST_UPDATED_TIMESTAMP_NEW_ARRIVAL";
		
		protected const string PREFS_KEY_LAST_UPDATED_TIMESTAMP_RESOURCES_EXCEPT_TOWER = "LAST_UPDATED_TIMESTAMP_RESOURCES_EXCEPT_TOWER";
		protected const string PREFS_KEY_LAST_UPDATED_TIMESTAMP_TOWER_RESOURCES = "LAST_UPDATED_TIMESTAMP_TOWER_RESOURCES";
		
		protected const string PREFS_KEY_LAST_PLAYED_TIME_MOVIE               = "LAST_PLAYED_TIME_MOVIE";
		protected const string PREFS_KEY_NEW_ARRIVAL_MOVIE                    = "NEW_ARRIVAL_MOVIE";
		
		protected const string PREFS_KEY_LAST_PLAYED_TIME_FREE_MOVIE          = "LAST_PLAYED_TIME_FREE_MOVIE";
		protected const string PREFS_KEY_NEW_ARRIVAL_FREE_MOVIE               = "NEW_ARRIVAL_FREE_MOVIE";
		protected const string PREFS_KEY_WATCHED_MOVIE_IDS                    = "WATCHED_MOVIE_IDS";
		
		/// <summary>
		/// Each content group has six keys. The Lunch keys use the same LUNCH suffix that the maps
		/// below use for the LunchPlate content type.
		/// </summary>
		protected const string PREFS_KEY_SUBJECT_EXCLUDE_1_CAKE               = "SUBJECT_EXCLUDE_1_CAKE";
		protected const string PREFS_KEY_SUBJECT_EXCLUDE_2_CAKE               = "SUBJECT_EXCLUDE_2_CAKE";
		protected const string PREFS_KEY_SUBJECT_EXCLUDE_3_CAKE               = "SUBJECT_EXCLUDE_3_CAKE";
		protected const string PREFS_KEY_LAST_PLAYED_TIME_CAKE                = "LAST_PLAYED_TIME_CAKE";
		protected const string PREFS_KEY_NEW_ARRIVAL_CAKE                     = "NEW_ARRIVAL_CAKE";
		protected const string PREFS_KEY_SHOULD_SHOW_NEW_ARRIVAL_SCREEN_CAKE  = "SHOULD_SHOW_NEW_ARRIVAL_SCREEN_CAKE";
		
		protected const string PREFS_KEY_SUBJECT_EXCLUDE_1_ICE                = "SUBJECT_EXCLUDE_1_ICE";
		protected const string PREFS_KEY_SUBJECT_EXCLUDE_2_ICE                = "SUBJECT_EXCLUDE_2_ICE";
		protected const string PREFS_KEY_SUBJECT_EXCLUDE_3_ICE                = "SUBJECT_EXCLUDE_3_ICE";
		protected const string PREFS_KEY_LAST_PLAYED_TIME_ICE                 = "LAST_PLAYED_TIME_ICE";
		protected const string PREFS_KEY_NEW_ARRIVAL_ICE                      = "NEW_ARRIVAL_ICE";
		protected const string PREFS_KEY_SHOULD_SHOW_NEW_ARRIVAL_SCREEN_ICE   = "SHOULD_SHOW_NEW_ARRIVAL_SCREEN_ICE";

		protected const string PREFS_KEY_SUBJECT_EXCLUDE_1_COOKIE             = "SUBJECT_EXCLUDE_1_COOKIE";
		protected const string PREFS_KEY_SUBJECT_EXCLUDE_2_COOKIE             = "SUBJECT_EXCLUDE_2_COOKIE";
		protected const string PREFS_KEY_SUBJECT_EXCLUDE_3_COOKIE             = "SUBJECT_EXCLUDE_3_COOKIE";
		protected const string PREFS_KEY_LAST_PLAYED_TIME_COOKIE              = "LAST_PLAYED_TIME_COOKIE";
		protected const string PREFS_KEY_NEW_ARRIVAL_COOKIE                   = "NEW_ARRIVAL_COOKIE";
		protected const string PREFS_KEY_SHOULD_SHOW_NEW_ARRIVAL_SCREEN_COOKIE= "SHOULD_SHOW_NEW_ARRIVAL_SCREEN_COOKIE";
		
		protected const string PREFS_KEY_SUBJECT_EXCLUDE_1_LUNCH = "SUBJECT_EXCLUDE_1_LUNCH";
		protected const string PREFS_KEY_SUBJECT_EXCLUDE_2_LUNCH = "SUBJECT_EXCLUDE_2_LUNCH";
		protected const string PREFS_KEY_SUBJECT_EXCLUDE_3_LUNCH = "SUBJECT_EXCLUDE_3_LUNCH";
		protected const string PREFS_KEY_LAST_PLAYED_TIME_LUNCH = "LAST_PLAYED_TIME_LUNCH";
		protected const string PREFS_KEY_NEW_ARRIVAL_LUNCH = "NEW_ARRIVAL_LUNCH";
		protected const string PREFS_KEY_SHOULD_SHOW_NEW_ARRIVAL_SCREEN_LUNCH = "SHOULD_SHOW_NEW_ARRIVAL_SCREEN_LUNCH";
		
		protected const string PREFS_KEY_STAMP_NUM = "STAMP_NUM";
		
		protected const string PREFS_KEY_PURCHASING_STATUS = "PURCHASING_STATUS";
		protected const string PREFS_KEY_PURCHASING_EXPIRE_TIMESTAMP = "PURCHASING_EXPIRE_TIMESTAMP";
		protected const string PREFS_KEY_PURCHASING_TICKET_REMAIN = "PURCHASING_TICKET_REMAIN";
		
		/// <summary>
		/// Holds only Cake, Ice, Cookie and LunchPlate, so looking up Tower or Movie throws
		/// KeyNotFoundException.
		/// </summary>
		protected static readonly Dictionary<ContentType, string> PREFS_KEY_NEW_ARRIVAL_HISTORY_LIST_MAP = new Dictionary<ContentType, string>
		{
			 { ContentType.Cake,   "LAST_NEW_ARRIVAL_HISTORY_LIST_CAKE"   }
			,{ ContentType.Ice,    "LAST_NEW_ARRIVAL_HISTORY_LIST_ICE"    }
			,{ ContentType.Cookie, "LAST_NEW_ARRIVAL_HISTORY_LIST_COOKIE" }
			,{ ContentType.LunchPlate,  "LAST_NEW_ARRIVAL_HISTORY_LIST_LUNCH"  }
		};
		
		/// <summary>
		/// Covers Tower and Movie as well as the four food types.
		/// </summary>
		protected static readonly Dictionary<ContentType, string> PREFS_KEY_LAST_RETRIEVE_TIMESTAMP_RESOURCE_LIST_MAP = new Dictionary<ContentType, string>
		{
			 { ContentType.Tower,   "LAST_RETRIEVE_TIMESTAMP_RESOURCE_LIST_TOWER"   }
			,{ ContentType.Cake,   "LAST_RETRIEVE_TIMESTAMP_RESOURCE_LIST_CAKE"   }
			,{ ContentType.Ice,    "LAST_RETRIEVE_TIMESTAMP_RESOURCE_LIST_ICE"    }
			,{ ContentType.Cookie, "LAST_RETRIEVE_TIMESTAMP_RESOURCE_LIST_COOKIE" }
			,{ ContentType.Movie,  "LAST_RETRIEVE_TIMESTAMP_RESOURCE_LIST_MOVIE" }
			,{ ContentType.LunchPlate,  "LAST_RETRIEVE_TIMESTAMP_RESOURCE_LIST_LUNCH" }
		};
		
		/// <summary>
		/// Each value is a format with a {0} slot that GameDataMain fills with the locale name,
		/// giving one stored version per content type and locale.
		/// </summary>
		protected static readonly Dictionary<ContentType, string> PREFS_KEY_LOADED_ASSET_BUNDLE_VERSION_MAP = new Dictionary<ContentType, string>
		{
			 { ContentType.Tower,   "LOADED_ASSET_BUNDLE_VERSION_TOWER_{0}"   }
			,{ ContentType.Cake,    "LOADED_ASSET_BUNDLE_VERSION_CAKE_{0}"    }
			,{ ContentType.Ice,     "LOADED_ASSET_BUNDLE_VERSION_ICE_{0}"     }
			,{ ContentType.Cookie,  "LOADED_ASSET_BUNDLE_VERSION_COOKIE_{0}"  }
			,{ ContentType.Movie,   "LOADED_ASSET_BUNDLE_VERSION_MOVIE_{0}"   }
			,{ ContentType.LunchPlate,    "LOADED_ASSET_BUNDLE_VERSION_LUNCH_{0}"    }
		};
		
		/// <summary>
		/// Appends a comma after every item and then trims the last one: ["a","b"] becomes "a,b,"
		/// and then "a,b", while an empty list gives an empty string. Items that contain a comma do
		/// not survive a round trip through String2StringList.
		/// </summary>
		protected static string List2String(List<string> list)
		{
			string value = string.Empty;
			
			foreach (var item in list)
			{
				value = value + item + ",";
			}
			
			if (value.Length > 0)
			{
				// Remove with one argument drops everything from that index onward, which here is
				// only the trailing comma.
				value = value.Remove(value.Length - 1);
			}
			
			return value;
		}
		
		/// <summary>
		/// Returns an empty list for null or empty input and skips empty pieces. So "a,,b" gives
		/// ["a","b"], and an empty item written by List2String is lost on reading.
		/// </summary>
		protected static List<string> String2StringList(string value)
		{
			List<string> list = new List<string>();
			
			if (value == null || value.Length == 0)
			{
				return list;
			}
			
			var strings = value.Split(',');
			
			foreach (var str in strings)
			{
				if (str.Length == 0)
				{
					continue;
				}
				
				list.Add(str);
			}
			
			return list;
		}
		
		/// <summary>
		/// Uses the same scheme for ints: [3, 17] gives "3,17".
		/// </summary>
		protected static string List2String(List<int> list)
		{
			string value = string.Empty;
			
			foreach (var item in list)
			{
				value = value + item + ",";
			}
			
			if (value.Length > 0)
			{
				value = value.Remove(value.Length - 1);
			}
			
			return value;
		}
		
		/// <summary>
		/// Empty pieces are skipped, but any other non-numeric piece, or one outside the int range,
		/// makes int.Parse throw and the whole read fails.
		/// </summary>
		protected static List<int> String2IntList(string value)
		{
			List<int> list = new List<int>();
			
			if (value == null || value.Length == 0)
			{
				return list;
			}
			
			var strings = value.Split(',');
			
			foreach (var str in strings)
			{
				if (str.Length == 0)
				{
					continue;
				}
				
				list.Add(int.Parse(str));
			}
			
			return list;
		}
		
		/// <summary>
		/// Deletes every stored key, not only the ones named in this class.
		/// </summary>
		public static void Clear()
		{
			PlayerPrefs.DeleteAll();
		}
		
		/// <summary>
		/// Deletes a single key. Pass the full key, including any suffix such as the locale in a
		/// bundle-version key.
		/// </summary>
		public static void Remove(string key)
		{
			PlayerPrefs.DeleteKey(key);
		}
	}
}
