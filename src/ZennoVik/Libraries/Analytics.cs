/*
 * Wraps Unity Analytics custom events. Event holds a name and a parameter map, and Send hands both
 * to CustomEvent through the static SendEvent. Names and parameter keys that start with "unity.",
 * in any letter case, throw. AddParameter refuses duplicate keys and, unless numeric is requested,
 * stores each value as a type-prefixed string such as "i:5". The builder methods return the event,
 * so calls can chain from Create through AddParameter to Send.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace ZennoVik.Libraries
{
	public static class Analytics
	{
		public static void SendEvent(string eventName, Dictionary<string, object> parameterMap = null)
		{
			UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameterMap);
		}

		public static void SendEvent(Event customEvent)
		{
			// The parameterMap getter never returns null, so an event with no parameters sends an
			// empty dictionary rather than null.
			SendEvent(customEvent.name, customEvent.parameterMap);
		}

		public class Event
		{
			private string _name = null;
			private Dictionary<string, object> _parameterMap = null;

			public Event() { }

			public string name
			{
				get { return this._name; }
				set
				{
					if (this._name != value) {
						this._name = value;
					}
					// The check runs after the assignment, so when it throws, the rejected name is
					// already stored on the event.
					if (this._name != null && this._name.ToLower().StartsWith("unity.")) {
						throw new ZennoVikException("Unity Analytics のイベント名を 'unity.' で始めるコトはできません。");
					}
				}
			}

			public Dictionary<string, object> parameterMap
			{
				get {
					// The map is created on first access, so GetParameter, SetParameter and
					// RemoveParameter can index it without null checks.
					if (this._parameterMap == null) {
						this._parameterMap = new Dictionary<string, object>();
					}
					return this._parameterMap;
				}
				set {
					if (this._parameterMap != value) {
						this._parameterMap = value;
					}
				}
			}

			public object GetParameter(string parameterName, object defaultValue = null)
			{
				if (!parameterMap.ContainsKey(parameterName)) {
					return defaultValue;
				}
				return parameterMap[parameterName];
			}

			public void SetParameter(string parameterName, object parameterValue)
			{
				// ToLower makes the prefix rule ignore case, so "Unity.x" and "UNITY.x" are
				// rejected as well.
				if (parameterName != null && parameterName.ToLower().StartsWith("unity.")) {
					throw new ZennoVikException("Unity Analytics のパラメータ名を 'unity.' で始めるコトはできません。");
				}
				// The indexer silently overwrites an existing key; only AddParameter rejects
				// duplicates.
				this.parameterMap[parameterName] = parameterValue;
			}

			public void RemoveParameter(string parameterName)
			{
				if (parameterMap.ContainsKey(parameterName)) {
					parameterMap.Remove(parameterName);
				}
			}

			/// <summary>
			/// パラメータを追加する
			/// </summary>
			/// <param name="asNumeric">数値として Analytics にパラメータを送信するかどうか</param>
			public Event AddParameter(string parameterName, object parameterValue, bool asNumeric = false)
			{
				if (parameterMap.ContainsKey(parameterName)) {
					throw new ZennoVikException("既にパラメータ内に '{0}' というキーが存在しています。".Sprintf(parameterName));
				}
				// Values go through SetParameter, so the "unity." key rule applies here too.
				SetParameter(parameterName, asNumeric ? parameterValue : ObjectAsString(parameterValue));
				return this;
			}

			public Event AddParameterAsNumeric(string parameterName, object parameterValue)
			{
				return AddParameter(parameterName, parameterValue, true);
			}

			public Event AddParameterAsString(string parameterName, object parameterValue)
			{
				return AddParameter(parameterName, parameterValue, false);
			}

			public static Event Create(string name)
			{
				var customEvent = new Event();
				customEvent.name = name;
				return customEvent;
			}

			public void Send()
			{
				SendEvent(this);
			}

			private static string ObjectAsString(object value)
			{
				System.Type type = value.GetType();
				// Enum values are returned as their member name with no prefix.
				if (type.IsEnum) {
					return value.ToString();
				}

				var prefix = string.Empty;
				// Examples: int 5 gives "i:5", true gives "b:True", long 7 gives "l:7", and a
				// string "abc" falls to the default and gives "v:abc".
				switch (type.ToString()) {
				   case "System.Boolean": prefix = "b"; break;
				   case "System.Int32":   prefix = "i"; break;
				   case "System.Int64":   prefix = "l"; break;
				   case "System.Single":  prefix = "f"; break;
				   case "System.Double":  prefix = "d"; break;
				   default:               prefix = "v"; break;
				}
				return "{0}:{1}".Sprintf(prefix, value.ToString());
			}
		}
	}
}
