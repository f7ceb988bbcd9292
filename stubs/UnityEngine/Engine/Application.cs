// Stand-in for UnityEngine.Application/Screen/SystemInfo/Debug/PlayerPrefs (engine not available): an Android release build on a host machine.
// Settings: GAME_DATA_PATH (persistentDataPath), GAME_LANGUAGE (systemLanguage, default Japanese).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, tvOS = 31 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class Application {
		// stand-in only: every URL passed to OpenURL, in order
		public static readonly List<string> openedURLs = new List<string>();
		/// <summary>
		/// Unity gives one fixed per-app folder; here GAME_DATA_PATH is read on every call and the
		/// folder is created if missing, so the path can change at run time.
		/// </summary>
		public static string persistentDataPath => Dir(Environment.GetEnvironmentVariable("GAME_DATA_PATH") is string s && s.Length > 0 ? s : Path.Combine(Path.GetTempPath(), "game-data"));
		public static string temporaryCachePath => Dir(Path.Combine(persistentDataPath, "cache"));
		public static string dataPath => Dir(Path.Combine(persistentDataPath, "data"));
		/// <summary>
		/// On Android, Unity gives a jar:file URL inside the APK; here it is an ordinary folder.
		/// </summary>
		public static string streamingAssetsPath => Dir(Path.Combine(persistentDataPath, "StreamingAssets"));
		static string Dir(string p) { Directory.CreateDirectory(p); return p; }
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static bool isMobilePlatform => true;
		public static bool isFocused => true;
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string version => "1.0";
		public static string unityVersion => "5.6.0f3";
		/// <summary>
		/// Unity reports the device language; here GAME_LANGUAGE is parsed ignoring case, and a
		/// numeric string parses too, even to a value with no name.
		/// </summary>
		public static SystemLanguage systemLanguage =>
			Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE") ?? "", true, out SystemLanguage l) ? l : SystemLanguage.Japanese;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string msg, string trace, LogType type) => logMessageReceived?.Invoke(msg, trace, type);
		public static void OpenURL(string url) {
			openedURLs.Add(url);
			Console.WriteLine("OpenURL: " + url);
		}
		/// <summary>
		/// Unity's Quit ends the player; this only sets a flag.
		/// </summary>
		public static void Quit() { PlayerLoop.quitRequested = true; }
	}

	public static class Screen {
		static int w = 1334, h = 750;
		public static int width => w;
		public static int height => h;
		public static float dpi => 326f;
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		/// <summary>
		/// Applied at once here; Unity changes resolution only when the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { w = width; h = height; fullScreen = fullscreen; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class QualitySettings {
		public static int vSyncCount { get; set; }
		public static int antiAliasing { get; set; }
	}

	public static class SystemInfo {
		public static string deviceModel => "Stand-in Android Device";
		public static string deviceName => "stand-in";
		public static string operatingSystem => "Android OS 8.0.0 / API-26";
		public static DeviceType deviceType => DeviceType.Handheld;
		public static int systemMemorySize => 2048;
		/// <summary>
		/// Unity derives this from the device; here it is a random id kept in a file, so another
		/// GAME_DATA_PATH or a deleted file can give a different id.
		/// </summary>
		public static string deviceUniqueIdentifier {
			get {
				var f = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(f).Trim();
			}
		}
	}

	public static class Debug {
		public static bool isDebugBuild => false;
		public static bool developerConsoleVisible { get; set; }
		static void Write(LogType type, string prefix, object message, Object context = null) {
			var s = message?.ToString() ?? "Null";
			Console.WriteLine(prefix + s);
			Application.RaiseLog(s, "", type);
		}
		public static void Log(object message) => Write(LogType.Log, "[Log] ", message);
		public static void Log(object message, Object context) => Write(LogType.Log, "[Log] ", message, context);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, "[Warning] ", message);
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, "[Warning] ", message, context);
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogError(object message) => Write(LogType.Error, "[Error] ", message);
		public static void LogError(object message, Object context) => Write(LogType.Error, "[Error] ", message, context);
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception exception) => LogException(exception, null);
		public static void LogException(Exception exception, Object context) {
			Console.WriteLine("[Exception] " + exception);
			Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
		}
		/// <summary>
		/// Logged here even though isDebugBuild is false; Unity strips Debug.Assert calls unless
		/// UNITY_ASSERTIONS is defined.
		/// </summary>
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "[Assert] ", "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, "[Assert] ", message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
		public static void Break() { }
		public static void ClearDeveloperConsole() { }
	}

	// Stored as JSON in <persistentDataPath>/playerprefs.json; every change is written at once (Save also writes).
	public static class PlayerPrefs {
		static Dictionary<string, JsonElement> values;
		static string loadedFrom;
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
		static Dictionary<string, JsonElement> Values {
			get {
				if (values == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					values = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}
		internal static void Reload() { values = null; }
		static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out var i) ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}
}
