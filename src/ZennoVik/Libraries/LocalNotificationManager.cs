/*
 * Schedules and cancels Android local notifications by calling static methods of a Java class
 * through AndroidJavaClass. The shorter Schedule overloads fill in defaults and pass them to the
 * full one. The full overload builds the activity name from the project's Google Play package
 * name, converts the options and serializes the payload to JSON with MiniJSON, then makes a single
 * SetNotification call.
 */
using System.Collections.Generic;

using UnityEngine;

using ZennoVik.Settings;

namespace ZennoVik.Libraries
{
	// ローカル通知を管理するクラス
	public class LocalNotificationManager
	{
		/// <summary>
		/// Only CreateHashKey uses this, to build key names.
		/// </summary>
		public enum NotifyType
		{
			SendSetList,
			CallPhone
		}

		private const string CLASS_NAME_LOCAL_NOTIFICATION_MANAGER = "tv.zennovik.lib.unity.localnotification.Manager";
		private const string ACTIVITY_NAME_UNITY_PLAYER = "{0}.UnityPlayerNativeActivity";

		public LocalNotificationManager()
		{
		}

		// 必須項目のみでの実行パターン
		public static void Schedule(int id, long delay, string title, string message)
		{
			Schedule(id, delay, title, message, null);
		}

		// オプションを含んだ実行パターン、アイコン背景色なし
		public static void Schedule(int id, long delay, string title, string message, Dictionary<string, object> payload)
		{
			// White with zero alpha, so the full overload sends -1 as the colour value.
			Schedule(id, delay, title, message, payload, new Color32(255, 255, 255, 0), true, true, true);
		}

		// オプションを含んだ実行パターン
		public static void Schedule(int id, long delay, string title, string message, Dictionary<string, object> payload, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "")
		{
			AndroidJavaClass libraryClass = new AndroidJavaClass(LocalNotificationManager.CLASS_NAME_LOCAL_NOTIFICATION_MANAGER);

			if (null != libraryClass)
			{
				// Delay is multiplied by 1000, so 5 becomes 5000. The flags go as 1 or 0. A colour
				// with alpha is packed as r*65536+g*256+b, so (255,128,0) gives 16744448, while an
				// alpha of 0 gives -1.
				libraryClass.CallStatic("SetNotification", id, string .Format(ACTIVITY_NAME_UNITY_PLAYER, SettingAbstract<ProjectSetting>.instance.googlePlayPackageName), delay * 1000, title, message, message, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "notify_icon_small", bgColor.a == 0 ? -1 : bgColor.r * 65536 + bgColor.g * 256 + bgColor.b, ConvertPayloadToJson(payload));
			}
		}

		//! アイコンバッジクリア
		public static void ClearIconBadge()
		{
		}

		// 対象IDの通知を削除
		public static void Cancel(int id)
		{
			AndroidJavaClass libraryClass = new AndroidJavaClass(LocalNotificationManager.CLASS_NAME_LOCAL_NOTIFICATION_MANAGER);
			if (null != libraryClass)
			{
				libraryClass.CallStatic("CancelNotification", id);
			}
		}

		/// <summary>
		/// A null payload is handed straight to MiniJSON.
		/// </summary>
		private static string ConvertPayloadToJson(Dictionary<string, object> payload)
		{
			return MiniJSON.Json.Serialize(payload);
		}

		private static string CreateHashKey(LocalNotificationManager.NotifyType notifyType, int count)
		{
			// For example, CallPhone with 3 gives "CallPhone.3".
			return StringExtension.Sprintf("{0}.{1}", notifyType.ToString(), count.ToString());
		}
	}
}
