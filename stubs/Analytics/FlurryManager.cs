// Stand-in for the project's FlurryManager (wrapper around the Flurry analytics SDK, SDK not available):
// sends nothing; events are only written to the log.
using UnityEngine;

public static class FlurryManager {
	public static void Install() {
	}

	public static void logEvent(string eventName) {
		Debug.Log("Flurry event (not sent): " + eventName);
	}
}
