// Stand-in for UnityEngine.SceneManagement (engine not available): a scene table the host fills, loading,
// unloading and the active scene. A root GameObject belongs to the scene that was being built or active when
// it was created (GameObject.sceneHandle); DontDestroyOnLoad objects belong to none.
// SceneManager.Register is a stand-in-only API for the host and tests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene : IEquatable<Scene> {
		internal readonly int handle;
		internal Scene(int handle) { this.handle = handle; }
		public string name => SceneManager.Find(handle)?.name ?? (handle == 0 ? "" : null);
		public bool isLoaded => SceneManager.Find(handle)?.loaded ?? false;
		public bool IsValid() => SceneManager.Find(handle) != null;
		public int rootCount => GetRootGameObjects().Length;
		public GameObject[] GetRootGameObjects() {
			int h = handle;
			return GameObject.all.Where(g => !g.destroyed && !g.isAsset && g.transform.parent == null && g.sceneHandle == h).ToArray();
		}
		public bool Equals(Scene other) => handle == other.handle;
		public override bool Equals(object o) => o is Scene s && Equals(s);
		public override int GetHashCode() => handle;
		public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
		public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
	}

	public static class SceneManager {
		internal class Data { public int handle; public string name; public bool loaded; }
		static readonly Dictionary<string, Action<Scene>> table = new Dictionary<string, Action<Scene>>();
		static readonly List<Data> scenes = new List<Data>();
		static readonly List<Action> pending = new List<Action>();
		static int active, lastHandle;

		static SceneManager() {
			PlayerLoop.beforeUpdate += RunPending;
			PlayerLoop.resetting += () => { scenes.Clear(); pending.Clear(); active = 0; };
		}

		// stand-in only: 'build' creates the scene's root GameObjects (what the scene file holds)
		public static void Register(string name, Action<Scene> build) { table[name] = build; }

		internal static Data Find(int handle) => handle == 0 ? null : scenes.FirstOrDefault(s => s.handle == handle);

		public static int sceneCount => scenes.Count;
		public static Scene GetSceneAt(int index) => new Scene(scenes[index].handle);
		public static Scene GetActiveScene() => new Scene(active);
		/// <summary>
		/// Matches the registered name exactly; Unity also accepts the scene's path as shown in the
		/// build settings.
		/// </summary>
		public static Scene GetSceneByName(string name) => new Scene(scenes.FirstOrDefault(s => s.name == name)?.handle ?? 0);

		public static bool SetActiveScene(Scene scene) {
			var d = Find(scene.handle);
			if (d == null || !d.loaded) return false;
			GameObject.currentSceneHandle = active = d.handle;
			return true;
		}

		// loads at the next frame when called during one, at once between frames (host and tests)
		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode) {
			var d = Begin(sceneName);
			if (d == null) return;
			if (PlayerLoop.phase == 0) Build(d, mode); else pending.Add(() => Build(d, mode));
		}

		// done a frame later
		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) {
			var d = Begin(sceneName);
			if (d == null) return null;
			pending.Add(() => Build(d, mode));
			return new AsyncOperation { doneWhen = () => d.loaded };
		}

		public static bool UnloadScene(string sceneName) => Unload(scenes.FirstOrDefault(s => s.name == sceneName));
		public static bool UnloadScene(Scene scene) => Unload(Find(scene.handle));
		/// <summary>
		/// Unloads within the call, with the roots passed to Object.Destroy, and returns a new
		/// AsyncOperation, whereas Unity unloads over later frames.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadScene(sceneName) ? new AsyncOperation() : null;

		static Data Begin(string name) {
			if (name == null || !table.ContainsKey(name)) {
				Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			var d = new Data { handle = ++lastHandle, name = name };
			scenes.Add(d);
			return d;
		}

		static void RunPending() {
			var run = pending.ToArray();
			pending.Clear();
			foreach (var a in run) a();
		}

		static void Build(Data d, LoadSceneMode mode) {
			if (!scenes.Contains(d)) return;
			if (mode == LoadSceneMode.Single) {
				foreach (var go in GameObject.all.ToArray())
					if (!go.destroyed && !go.isAsset && go.transform.parent == null && go.sceneHandle != GameObject.DontDestroyScene) Object.DestroyImmediate(go);
				scenes.RemoveAll(s => s != d);
				active = 0;
			}
			GameObject.currentSceneHandle = d.handle;
			try { table[d.name](new Scene(d.handle)); }
			catch (Exception e) { Debug.LogException(e); }
			d.loaded = true;
			if (active == 0 || Find(active) == null) { active = d.handle; Time.LevelLoaded(); }
			GameObject.currentSceneHandle = active;
		}

		static bool Unload(Data d) {
			if (d == null || !d.loaded || scenes.Count(s => s.loaded) <= 1) return false;
			foreach (var go in new Scene(d.handle).GetRootGameObjects()) Object.Destroy(go);
			scenes.Remove(d);
			if (active == d.handle) GameObject.currentSceneHandle = active = scenes.FirstOrDefault(s => s.loaded)?.handle ?? 0;
			return true;
		}
	}
}
