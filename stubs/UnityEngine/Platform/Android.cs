// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass (no Java VM): a device that answers the calls the
// game makes to its Android plugins (device util, push, LED, gallery, local notifications, web view) and delivers
// the plugins' callbacks as UnitySendMessage does: GameObject.Find(name).SendMessage(method, arg) on the next frame.
// The device: storage permission granted, ample free storage, an installation id kept in a file under
// persistentDataPath, push registration succeeding with a token. AndroidDevice and AndroidWebView are stand-in-only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		internal readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; AndroidDevice.Invoke(className, "<init>", args); }
		public void Call(string methodName, params object[] args) => AndroidDevice.Invoke(className, methodName, args);
		public ReturnType Call<ReturnType>(string methodName, params object[] args) => As<ReturnType>(AndroidDevice.Invoke(className, methodName, args));
		public void CallStatic(string methodName, params object[] args) => AndroidDevice.Invoke(className, methodName, args);
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => As<ReturnType>(AndroidDevice.Invoke(className, methodName, args));
		public void Dispose() { }
		static T As<T>(object v) => v is T t ? t : v == null ? default : (T)Convert.ChangeType(v, typeof(T));
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}

	// stand-in only: the device behind the Java plugins
	public static class AndroidDevice {
		// every call made to a Java class, as "class.method(args)"
		public static readonly List<string> calls = new List<string>();
		public static long availableStorageSize = 32L << 30;

		static string FileIn(string name, bool create) {
			var path = Path.Combine(Application.persistentDataPath, name);
			if (create && !File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString());
			return path;
		}
		public static string installationId => File.ReadAllText(FileIn("installation-id", true)).Trim();
		public static string pushToken => "push-" + File.ReadAllText(FileIn("push-token", true)).Trim();
		static bool pushRegistered { get => File.Exists(FileIn("push-registered", false)); set { var f = FileIn("push-registered", false); if (value) File.WriteAllText(f, "1"); else File.Delete(f); } }

		// UnitySendMessage from the Java side: delivered on the next frame
		public static void SendMessage(string objectName, string methodName, string message) => NextFrame.Post(() => Deliver(objectName, methodName, message));
		internal static void Deliver(string objectName, string methodName, string message) {
			var go = GameObject.Find(objectName);
			if (go == null) Debug.LogWarning($"SendMessage: object {objectName} not found!");
			else go.SendMessage(methodName, message ?? "");
		}

		internal static object Invoke(string cls, string method, object[] a) {
			a = a ?? new object[0];
			lock (calls) calls.Add($"{cls}.{method}({string.Join(", ", a.Select(x => x ?? "null"))})");
			string Arg(int i) => i < a.Length ? a[i] as string : null;
			var parts = cls.Split('.');
			switch (string.Join(".", parts.Skip(Math.Max(0, parts.Length - 2))) + "." + method) {
				case "gcm.Manager.register": pushRegistered = true; SendMessage("GCM", "OnRegistered", pushToken); return null;
				case "gcm.Manager.unregister": pushRegistered = false; SendMessage("GCM", "OnUnregistered", pushToken); return null;
				case "gcm.Manager.isRegistered": return pushRegistered;
				case "deviceutil.Manager.getUniqueInstallationIdentifier": return installationId;
				case "deviceutil.Manager.getDeviceName": return SystemInfo.deviceModel;
				case "deviceutil.Manager.getAvailableStorageSize": return availableStorageSize;
				case "deviceutil.Manager.getApplicationVersionLogical": return Application.version;
				case "deviceutil.Manager.getApplicationVersionPhysical": return "1";
				case "deviceutil.Manager.openURL": Application.OpenURL(Arg(0) ?? Arg(1)); return true;
				case "deviceutil.Manager.getIntentExtraString": return null; // launched from the home screen: no extras
				case "deviceutil.Manager.getIntentExtraBoolean": return false;
				case "deviceutil.Manager.getIntentExtraInt": return 0;
				case "webview.Manager.load": AndroidWebView.Load(Arg(0)); return null;
				case "webview.Manager.loadByKey": AndroidWebView.Load(Arg(0)); return null;
				case "webview.Manager.setVisibility": AndroidWebView.visible = a.Length > 0 && a[0] is bool v && v; return null;
				case "webview.Manager.setCustomScheme": AndroidWebView.customScheme = Arg(0); return null;
			}
			if (method == "isEnabledStoragePermission") return true;
			return null;
		}
	}

	// stand-in only: the web view plugin's page, fetched like WWW (from the server stand-in); a link in the page
	// is followed by FollowLink (the host's "link URL").
	public static class AndroidWebView {
		static int loadId;
		// a new start has a fresh plugin: no page, hidden
		static AndroidWebView() { PlayerLoop.resetting += () => { loadId++; url = null; html = ""; visible = false; customScheme = null; }; }
		public static string url { get; private set; }
		public static string html { get; private set; } = "";
		public static bool visible { get; internal set; }
		public static string customScheme { get; internal set; }
		public static string[] links => Regex.Matches(html, "href\\s*=\\s*[\"']([^\"']+)[\"']", RegexOptions.IgnoreCase).Select(m => m.Groups[1].Value).ToArray();

		// a tap on a link: the custom scheme goes to the game (OnReceiveCustomScheme), any other URL loads
		public static bool FollowLink(string link) {
			if (string.IsNullOrEmpty(link)) return false;
			if (!Regex.IsMatch(link, "^[a-zA-Z][a-zA-Z0-9+.-]*:") && Uri.TryCreate(url, UriKind.Absolute, out var page) && Uri.TryCreate(page, link, out var abs)) link = abs.ToString();
			if (customScheme != null && link.StartsWith(customScheme + ":", StringComparison.OrdinalIgnoreCase)) {
				AndroidDevice.SendMessage("WebView", "OnReceiveCustomScheme", link);
				return true;
			}
			Load(link);
			return true;
		}

		// the page is fetched with WWW (so it reaches the server stand-in) and reported on the next frame
		internal static void Load(string target) {
			int id = ++loadId;
			url = target;
			html = "";
			var www = target == null || target == "about:blank" ? null : new WWW(target);
			NextFrame.Post(() => {
				if (id != loadId) return;
				var error = www?.error;
				// the servers' stand-in writes the game's own custom scheme in its pages as {scheme}
				html = www == null ? "" : www.text.Replace("{scheme}", customScheme ?? "");
				if (error == null) { AndroidDevice.Deliver("WebView", "OnLoadComplete", ""); return; }
				var code = Regex.Match(error, "^\\d+").Value;
				AndroidDevice.Deliver("WebView", "OnLoadFailure", $"{(code.Length > 0 ? code : "-6")}\t{error}\t{target}");
			});
		}
	}

	// runs actions at the start of the next frame (device and store callbacks)
	static class NextFrame {
		static readonly List<Action> queue = new List<Action>();
		static NextFrame() {
			PlayerLoop.beforeUpdate += Run;
			PlayerLoop.resetting += () => { lock (queue) queue.Clear(); };
		}
		internal static void Post(Action a) { lock (queue) queue.Add(a); }
		static void Run() {
			Action[] run;
			lock (queue) { run = queue.ToArray(); queue.Clear(); }
			foreach (var a in run) {
				try { a(); } catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}
