// Stand-in for UnityEngine.Analytics (engine not available): custom events are recorded in a list, nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics {
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

	public static class Analytics {
		// stand-in only: every custom event, in order
		public static readonly List<(string name, Dictionary<string, object> data)> events = new List<(string, Dictionary<string, object>)>();

		public static AnalyticsResult CustomEvent(string customEventName) => CustomEvent(customEventName, null);
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			if (string.IsNullOrEmpty(customEventName)) return AnalyticsResult.InvalidData;
			events.Add((customEventName, eventData == null ? null : new Dictionary<string, object>(eventData)));
			return AnalyticsResult.Ok;
		}
	}
}
