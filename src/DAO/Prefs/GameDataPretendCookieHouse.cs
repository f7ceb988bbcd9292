/*
 * Keeps this game's progress in PlayerPrefs: three indexed exclude sets, a last-played timestamp,
 * a new-arrival flag and a flag that forces the new-arrival screen. Appending loads each set
 * through GetSubjectExclude, adds one item and writes it back. The two Put overloads replace all
 * three keys outright. SetNewArrival copies its value into the show-screen flag, so the two flags
 * change together.
 */
using System.Collections.Generic;
using PLAYER_PREFS = PreviewLabs.PlayerPrefs;



namespace DAO.Prefs
{
	public class GameDataPretendCookieHouse : Base
	{
		/// <summary>
		/// The input is spread by position: item 0 to set 1, item 1 to set 2, item 2 to set 3, with
		/// each step nested inside the previous count check. With three items, all sets grow by
		/// one; with one, only set 1 does. Items past the third are dropped, duplicates can
		/// accumulate, and Flush runs even when the list is empty.
		/// </summary>
		public static void AppendSubjectExclude(List<string> excludeItemList)
		{
			if (excludeItemList.Count > 0)
			{
				// 最初のセットへの追加
				List<string> excludeItem1 = GetSubjectExclude(0);
				excludeItem1.Add(excludeItemList[0]);
				PLAYER_PREFS.SetString(PREFS_KEY_SUBJECT_EXCLUDE_1_COOKIE, List2String(excludeItem1));
				if (excludeItemList.Count > 1)
				{
					// 2番目のセットへの追加
					List<string> excludeItem2 = GetSubjectExclude(1);
					excludeItem2.Add(excludeItemList[1]);
					PLAYER_PREFS.SetString(PREFS_KEY_SUBJECT_EXCLUDE_2_COOKIE, List2String(excludeItem2));
					if (excludeItemList.Count > 2)
					{
						List<string> excludeItem3 = GetSubjectExclude(2);
						excludeItem3.Add(excludeItemList[2]);
						PLAYER_PREFS.SetString(PREFS_KEY_SUBJECT_EXCLUDE_3_COOKIE, List2String(excludeItem3));
					}
				}
			}
			PLAYER_PREFS.Flush();
		}

		/// <summary>
		/// Each key receives the element at its position as a raw string, not passed through
		/// List2String, or an empty string when that position is missing. For example, ["p","q"]
		/// sets 1 and 2 and empties set 3.
		/// </summary>
		public static void PutSubjectExclude(List<string> excludeItemList)
		{
			// 0個
			if (excludeItemList.Count > 0)
			{
				PLAYER_PREFS.SetString(PREFS_KEY_SUBJECT_EXCLUDE_1_COOKIE, excludeItemList[0]);
			}
			else
			{
				PLAYER_PREFS.SetString(PREFS_KEY_SUBJECT_EXCLUDE_1_COOKIE, string.Empty);
			}

			// 1個以上
			if (excludeItemList.Count > 1)
			{
				PLAYER_PREFS.SetString(PREFS_KEY_SUBJECT_EXCLUDE_2_COOKIE, excludeItemList[1]);
			}
			else
			{
				PLAYER_PREFS.SetString(PREFS_KEY_SUBJECT_EXCLUDE_2_COOKIE, string.Empty);
			}

			// 2個
			if (excludeItemList.Count > 2)
			{
				PLAYER_PREFS.SetString(PREFS_KEY_SUBJECT_EXCLUDE_3_COOKIE, excludeItemList[2]);
			}
			else
			{
				PLAYER_PREFS.SetString(PREFS_KEY_SUBJECT_EXCLUDE_3_COOKIE, string.Empty);
			}

			PLAYER_PREFS.Flush();
		}

		/// <summary>
		/// All three sets are replaced with their List2String encodings.
		/// </summary>
		public static void PutSubjectExclude(List<string> excludeItem1, List<string> excludeItem2, List<string> excludeItem3)
		{
			// 0個
			PLAYER_PREFS.SetString(PREFS_KEY_SUBJECT_EXCLUDE_1_COOKIE, List2String(excludeItem1));
			// 1個
			PLAYER_PREFS.SetString(PREFS_KEY_SUBJECT_EXCLUDE_2_COOKIE, List2String(excludeItem2));
			// 2個
			PLAYER_PREFS.SetString(PREFS_KEY_SUBJECT_EXCLUDE_3_COOKIE, List2String(excludeItem3));
			PLAYER_PREFS.Flush();
		}

		/// <summary>
		/// An index outside 0 to 2 matches no case, so null is returned.
		/// </summary>
		public static List<string> GetSubjectExclude(int index)
		{
			List<string> excludeItemList = null;
			switch (index)
			{
			case 0:
				excludeItemList = String2StringList(PLAYER_PREFS.GetString(PREFS_KEY_SUBJECT_EXCLUDE_1_COOKIE, string.Empty));
				break;
			case 1:
				excludeItemList = String2StringList(PLAYER_PREFS.GetString(PREFS_KEY_SUBJECT_EXCLUDE_2_COOKIE, string.Empty));
				break;
			case 2:
				excludeItemList = String2StringList(PLAYER_PREFS.GetString(PREFS_KEY_SUBJECT_EXCLUDE_3_COOKIE, string.Empty));
				break;
			}
			return excludeItemList;
		}

		public static float GetLastPlayedTime()
		{
			return PLAYER_PREFS.GetFloat(PREFS_KEY_LAST_PLAYED_TIME_COOKIE, (float)ZennoVik.Utilities.DateTime.currentTimestamp);
		}
		public static void SetLastPlayedTime()
		{
			PLAYER_PREFS.SetFloat(PREFS_KEY_LAST_PLAYED_TIME_COOKIE, ZennoVik.Utilities.DateTime.currentTimestamp);
			PLAYER_PREFS.Flush();
		}

		public static bool GetNewArrival()
		{
			return PLAYER_PREFS.GetBool(PREFS_KEY_NEW_ARRIVAL_COOKIE, false);
		}
		/// <summary>
		/// The show-screen flag always mirrors the value passed here, so false clears it too.
		/// </summary>
		public static void SetNewArrival(bool newArrival)		// コンテンツ更新後の最初の起動で呼び出す(それ以外は設定する必要なし)
		{
			//更新後の最初の起動で呼び出されるので、新着フラグを渡して、強制的に新着画面を開くフラグを立てる
			SetShouldShowNewArrivalScreen(newArrival);
			PLAYER_PREFS.SetBool(PREFS_KEY_NEW_ARRIVAL_COOKIE, newArrival);
			PLAYER_PREFS.Flush();
		}


		public static bool GetShouldShowNewArrivalScreen()
		{
			return PLAYER_PREFS.GetBool(PREFS_KEY_SHOULD_SHOW_NEW_ARRIVAL_SCREEN_COOKIE, false);
		}
		public static void SetShouldShowNewArrivalScreen(bool shouldShow)
		{
			PLAYER_PREFS.SetBool(PREFS_KEY_SHOULD_SHOW_NEW_ARRIVAL_SCREEN_COOKIE, shouldShow);
			PLAYER_PREFS.Flush();
		}
	}
}
