// Stand-in for UnityEngine.Handheld and UnityEngine.Assertions (engine not available). The full-screen movie
// player shows no picture: it records the path in the stand-in-only list Handheld.playedMovies, prints it and
// returns when the movie has ended, as the device does: after the stand-in-only playSeconds of real time (default 0).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

	public static class Handheld {
		public static readonly List<string> playedMovies = new List<string>();
		public static float playSeconds = 0f;
		public static bool PlayFullScreenMovie(string path) => PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
		public static bool PlayFullScreenMovie(string path, Color bgColor) => PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) {
			playedMovies.Add(path);
			Console.WriteLine("PlayFullScreenMovie: " + path);
			if (playSeconds > 0f) System.Threading.Thread.Sleep((int)(playSeconds * 1000));
			return true;
		}
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which vibrates the device on handhelds.
		/// </summary>
		public static void Vibrate() { }
	}
}

namespace UnityEngine.Assertions {
	public class AssertionException : Exception {
		public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
	}

	/// <summary>
	/// This stub checks on every call; Unity marks these methods Conditional on UNITY_ASSERTIONS,
	/// so builds without that symbol skip them.
	/// </summary>
	public static class Assert {
		static void Fail(string message, string userMessage) => throw new AssertionException(message, userMessage);
		public static void IsTrue(bool condition, string message = null) { if (!condition) Fail("Value was False", message); }
		public static void IsFalse(bool condition, string message = null) { if (condition) Fail("Value was True", message); }
		public static void IsNull(object value, string message = null) { if (!(value is Object o ? o == null : value == null)) Fail("Value was not Null", message); }
		public static void IsNotNull(object value, string message = null) { if (value is Object o ? o == null : value == null) Fail("Value was Null", message); }
		public static void AreEqual<T>(T expected, T actual, string message = null) { if (!EqualityComparer<T>.Default.Equals(expected, actual)) Fail($"Values are not equal.\nExpected: {expected} == {actual}", message); }
		public static void AreNotEqual<T>(T expected, T actual, string message = null) { if (EqualityComparer<T>.Default.Equals(expected, actual)) Fail($"Values are equal.\nExpected: {expected} != {actual}", message); }
	}
}
