/*
 * Bridges a static Java class, reached through Unity's Android interop, to C# callbacks. Register,
 * Unregister and IsRegistered each open a fresh AndroidJavaClass for FQCN, call one static method
 * on it and dispose it at the end of the using block. Results come back the other way.
 * OnRegistered, OnUnregistered and OnMessage take a string and pass it to whichever delegate has
 * been assigned, and do nothing when none is. Assign the delegates before calling Register, so
 * that an early callback is not dropped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZennoVik.Settings;

namespace ZennoVik
{
	public class GCM : ZennoVik.Libraries.SingletonMonoBehaviour<GCM>
	{
		private const string PACKAGE_NAME = "tv.zennovik.lib.unity.gcm";
		private const string CLASS_NAME = "Manager";
		public delegate void OnRegisteredDelegate(string registrationId);
		public delegate void OnUnregisteredDelegate(string registrationId);
		public delegate void OnMessageDelegate(Dictionary<string, object> json);

		private OnRegisteredDelegate _onRegistered;
		private OnUnregisteredDelegate _onUnregistered;
		private OnMessageDelegate _onMessage;

		/// <summary>
		/// Resolves to "tv.zennovik.lib.unity.gcm.Manager".
		/// </summary>
		private static string FQCN { get { return String.Format("{0}.{1}", PACKAGE_NAME, CLASS_NAME); } }

		public OnRegisteredDelegate onRegistered { get { return _onRegistered; } set { _onRegistered = value; } }
		public OnUnregisteredDelegate onUnregistered { get { return _onUnregistered; } set { _onUnregistered = value; } }
		public OnMessageDelegate onMessage { get { return _onMessage; } set { _onMessage = value; } }

		/// <summary>
		/// 初期化(Coreコンポーネント初期化完了後に実行されるため、名前変更不可)
		/// </summary>
		public override void Awake()
		{
			base.Awake();
			// Sets the host GameObject's name to a fixed value after the base Awake has run. The
			// summary above forbids renaming, so leave this string as it is.
			name = "GCM";
		}

		/// <summary>
		/// 登録
		/// </summary>
		/// <param name="senderId">送信者ID</param>
		public void Register(string senderId)
		{
			using (AndroidJavaClass agent = new AndroidJavaClass(FQCN)) {
				agent.CallStatic("register", senderId);
			}
		}


		/// <summary>
		/// 登録解除
		/// </summary>
		public void Unregister()
		{
			using (AndroidJavaClass agent = new AndroidJavaClass(FQCN)) {
				agent.CallStatic("unregister");
			}
		}


		/// <summary>
		/// 登録済みを判定
		/// </summary>
		public bool IsRegistered()
		{
			bool result = false;
			using (AndroidJavaClass agent = new AndroidJavaClass(FQCN)) {
				result = agent.CallStatic<bool>("isRegistered");
			}
			return result;
		}


		/// <summary>
		/// Androidのプラグインから呼ばれる登録完了通知(引数の名前はサーバー側と合わせる)
		/// </summary>
		/// <param name="registrationId">Registration identifier.</param>
		public void OnRegistered(String registrationId)
		{
			Debug.Log(registrationId);
			if (onRegistered != null) {
				onRegistered(registrationId);
			}
		}


		/// <summary>
		/// Androidのプラグインから呼ばれる登録解除完了通知(引数の名前はサーバー側と合わせる)
		/// </summary>
		/// <param name="registrationId">Registration identifier.</param>
		public void OnUnregistered(String registrationId)
		{
			if (onUnregistered != null) {
				onUnregistered(registrationId);
			}
		}

		/// <summary>
		/// Androidのプラグインから呼ばれるメッセージ受信(引数の名前はサーバー側と合わせる)
		/// </summary>
		/// <param name="jsonString">メッセージ.</param>
		public void OnMessage(String jsonString)
		{
			if (onMessage != null) {
				// The string is parsed only when a handler is set. The as cast gives null when the
				// JSON's top level is not an object, so the handler can receive null.
				Dictionary<string, object> jsonData = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;

				onMessage(jsonData);
			}
		}
	}
}
