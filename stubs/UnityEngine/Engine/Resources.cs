// Stand-in for UnityEngine.Resources/TextAsset/AssetBundle/Caching (engine not available). Data files come from
// GAME_RESOURCES_PATH (default: the src/Resources folder found upward from the program); art and audio are not in
// the repository, so they load as blank placeholders named by their path.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine {
	public class TextAsset : Object {
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
		public byte[] bytes => data;
		public string text {
			get {
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public override string ToString() => text;
	}

	public class ResourceRequest : AsyncOperation {
		public Object asset { get; internal set; }
	}

	public static class Resources {
		static readonly string[] dataExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".asset", ".html", ".htm", ".yaml" };
		static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		static string Root {
			get {
				var env = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
				if (!string.IsNullOrEmpty(env)) return env;
				for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent) {
					var p = Path.Combine(d.FullName, "src", "Resources");
					if (Directory.Exists(p)) return p;
				}
				return Path.Combine(AppContext.BaseDirectory, "Resources");
			}
		}
		static string FindFile(string path, string[] exts) {
			var b = Path.Combine(Root, path);
			foreach (var e in exts) if (File.Exists(b + e)) return b + e;
			return null;
		}

		internal static void ClearCache() { lock (cache) cache.Clear(); }
		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type) {
			if (path == null) return null;
			lock (cache) {
				if (cache.TryGetValue((path, type), out var hit) && hit) return hit;
				var o = LoadNew(path, type);
				if (o) cache[(path, type)] = o;
				return o;
			}
		}
		static Object LoadNew(string path, Type type) {
			if (type == typeof(Object)) {
				var file = FindFile(path, dataExtensions);
				if (file == null) return null;
				var soType = ScriptableObjectType(file, Path.GetFileName(path));
				return soType != null ? LoadScriptable(path, soType) : new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
			}
			if (type == typeof(TextAsset)) {
				var file = FindFile(path, dataExtensions);
				return file == null ? null : new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return type.IsAbstract ? null : LoadScriptable(path, type);
			// Unlike Unity, whose Resources.Load returns null when nothing exists at the path,
			// this stub returns a blank placeholder of the asked type for art and other non-data
			// types even when no image file is found.
			return Placeholder(path, type, FindFile(path, imageExtensions) is string img ? File.ReadAllBytes(img) : null);
		}

		/// <summary>
		/// Stand-in only: the game's own blank art (prefabs holding its components), asked first
		/// for a path with no file; null falls back to the plain placeholders below.
		/// </summary>
		public static Func<string, Type, Object> placeholder;

		// a blank stand-in for art: the named type, holding the path as its name
		internal static Object Placeholder(string name, Type type, byte[] imageBytes = null) {
			if (placeholder?.Invoke(name, type) is Object made) return made;
			if (type == typeof(GameObject)) return GameObject.CreateAsset(name);
			if (type == typeof(Texture2D) || type == typeof(Texture)) {
				var t = new Texture2D(100, 100) { name = name };
				if (imageBytes != null) t.LoadImage(imageBytes);
				return t;
			}
			if (type == typeof(Sprite)) {
				var t = (Texture2D)Placeholder(name, typeof(Texture2D), imageBytes);
				var s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
				s.name = name;
				return s;
			}
			if (type == typeof(AudioClip)) return AudioClip.Placeholder(name);
			if (type == typeof(Material)) return new Material(Shader.Find("Sprites/Default")) { name = name };
			if (type == typeof(Shader)) return Shader.Find(name);
			if (type == typeof(Font)) return new Font(name);
			if (type == typeof(Audio.AudioMixerGroup)) return new Audio.AudioMixer { name = name }.FindMatchingGroups("Master")[0];
			if (typeof(Component).IsAssignableFrom(type)) {
				var go = GameObject.CreateAsset(name);
				return go.GetComponent(type) ?? go.AddComponent(type);
			}
			if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) { var o = (Object)Activator.CreateInstance(type); o.name = name; return o; }
			return null;
		}

		static Type ScriptableObjectType(string file, string fileName) {
			if (!file.EndsWith(".json") && !file.EndsWith(".asset")) return null;
			string typeName = null;
			try { using var doc = JsonDocument.Parse(File.ReadAllText(file)); if (doc.RootElement.TryGetProperty("$type", out var t)) typeName = t.GetString(); } catch (JsonException) { return null; }
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				foreach (var t in types)
					if (typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && (typeName != null ? t.FullName == typeName || t.Name == typeName : t.Name == fileName)) return t;
			}
			return null;
		}

		static ScriptableObject LoadScriptable(string path, Type type) {
			var so = ScriptableObject.CreateInstance(type);
			so.name = Path.GetFileName(path);
			var file = FindFile(path, new[] { ".json", ".asset" });
			if (file != null) {
				try { using var doc = JsonDocument.Parse(File.ReadAllText(file)); JsonFill.Fill(so, doc.RootElement); }
				catch (JsonException e) { Debug.LogWarning($"Resources: {file} is not JSON ({e.Message})"); }
			}
			if (so is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
			return so;
		}

		public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static Object[] LoadAll(string path, Type type) {
			var dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct()
				.Select(n => Load(path.TrimEnd('/') + "/" + n, type)).Where(o => o).ToArray();
		}
		public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
		/// <summary>
		/// Unlike Unity, where the asset arrives after the request completes in later frames, the
		/// asset is loaded at once on the calling thread before the request is returned.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { asset = Load(path, type) };
		/// <summary>
		/// Unlike Unity, which frees assets no longer referenced, this stub only returns a new
		/// operation and unloads nothing.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
		/// <summary>
		/// Unlike Unity, which frees the asset's memory, this stub has an empty body, so the asset
		/// stays in the cache and a later Load returns the same object.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		public static T GetBuiltinResource<T>(string path) where T : Object => Placeholder(path, typeof(T)) as T;
	}

	// Fills an object's serialized fields (any visibility) from JSON, by field name, like the engine's deserializer.
	static class JsonFill {
		internal static void Fill(object target, JsonElement json) {
			if (json.ValueKind != JsonValueKind.Object) return;
			foreach (var p in json.EnumerateObject()) {
				if (p.Name == "$type") continue;
				var f = FindField(target.GetType(), p.Name);
				if (f != null) { f.SetValue(target, Convert(p.Value, f.FieldType, f.GetValue(target))); continue; }
				var pr = target.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (pr != null && pr.CanWrite) pr.SetValue(target, Convert(p.Value, pr.PropertyType, pr.CanRead ? pr.GetValue(target) : null));
			}
		}
		static FieldInfo FindField(Type t, string name) {
			for (; t != null && t != typeof(Object); t = t.BaseType) {
				var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					?? t.GetField("<" + name + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null && !f.IsStatic) return f;
			}
			return null;
		}
		internal static object Convert(JsonElement v, Type t, object existing = null) {
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			var nt = Nullable.GetUnderlyingType(t);
			if (nt != null) return Convert(v, nt);
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t.IsPrimitive || t == typeof(decimal)) return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False ? (t == typeof(bool) ? v.GetBoolean() : System.Convert.ChangeType(v.GetBoolean() ? 1 : 0, t)) : JsonSerializer.Deserialize(v.GetRawText(), t);
			if (typeof(Object).IsAssignableFrom(t)) return v.ValueKind == JsonValueKind.String ? Resources.Load(v.GetString(), t) : null;
			if (t.IsArray) {
				var items = v.EnumerateArray().ToList();
				var a = Array.CreateInstance(t.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(Convert(items[i], t.GetElementType()), i);
				return a;
			}
			if (t.IsGenericType && typeof(System.Collections.IList).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.Array) {
				var l = (System.Collections.IList)Activator.CreateInstance(t);
				foreach (var e in v.EnumerateArray()) l.Add(Convert(e, t.GetGenericArguments()[0]));
				return l;
			}
			if (t.IsGenericType && typeof(System.Collections.IDictionary).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.Object) {
				var d = (System.Collections.IDictionary)Activator.CreateInstance(t);
				var ga = t.GetGenericArguments();
				foreach (var p in v.EnumerateObject()) d[Convert(JsonDocument.Parse(JsonSerializer.Serialize(p.Name)).RootElement, ga[0])] = Convert(p.Value, ga[1]);
				return d;
			}
			var o = existing ?? (t.IsValueType ? Activator.CreateInstance(t) : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(null));
			if (o == null) return JsonSerializer.Deserialize(v.GetRawText(), t);
			Fill(o, v);
			if (o is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
			return o;
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
	public class AssetBundleRequest : AsyncOperation {
		public Object asset { get; internal set; }
		public Object[] allAssets => asset ? new[] { asset } : new Object[0];
	}

	// A bundle is any non-empty file. If it is a zip, its entries are the assets (text, PNG); otherwise every
	// asset it is asked for is a placeholder chosen by the name's extension.
	public sealed class AssetBundle : Object {
		readonly byte[] data;
		readonly Dictionary<string, byte[]> entries;
		AssetBundle(byte[] bytes) {
			data = bytes;
			try {
				using var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read);
				entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
				foreach (var e in zip.Entries) {
					if (e.Length == 0 && e.FullName.EndsWith("/")) continue;
					using var s = e.Open(); var m = new MemoryStream(); s.CopyTo(m);
					entries[e.FullName] = m.ToArray();
				}
			} catch (InvalidDataException) { entries = null; }
		}
		public static AssetBundle LoadFromMemory(byte[] binary) => binary == null || binary.Length == 0 ? null : new AssetBundle(binary);
		/// <summary>
		/// Unlike Unity, which compares a non-zero crc against the contents and fails on a
		/// mismatch, this stub ignores the checksum and loads the bundle anyway.
		/// </summary>
		public static AssetBundle LoadFromMemory(byte[] binary, uint crc) => LoadFromMemory(binary);
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) };
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary, uint crc) => LoadFromMemoryAsync(binary);
		public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path)) : null;
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
		public Object mainAsset => null;
		public bool isStreamedSceneAssetBundle => false;

		byte[] Entry(string name) {
			if (entries == null) return null;
			if (entries.TryGetValue(name, out var b)) return b;
			var k = entries.Keys.FirstOrDefault(x => string.Equals(Path.GetFileName(x), Path.GetFileName(name), StringComparison.OrdinalIgnoreCase));
			return k == null ? null : entries[k];
		}
		static Type TypeFor(string name) {
			switch (Path.GetExtension(name).ToLowerInvariant()) {
				case ".png": case ".jpg": case ".jpeg": return typeof(Texture2D);
				case ".mp3": case ".wav": case ".ogg": return typeof(AudioClip);
				case ".prefab": return typeof(GameObject);
				case ".mat": return typeof(Material);
				default: return typeof(TextAsset);
			}
		}
		public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
		public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
		public Object LoadAsset(string name, Type type) {
			if (type == typeof(Object)) type = TypeFor(name);
			var bytes = Entry(name);
			if (entries != null && bytes == null) return null;
			if (type == typeof(TextAsset)) return new TextAsset(Path.GetFileNameWithoutExtension(name), bytes ?? new byte[0]);
			return Resources.Placeholder(name, type, bytes);
		}
		public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest { asset = LoadAsset(name) };
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => new AssetBundleRequest { asset = LoadAsset<T>(name) };
		public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { asset = LoadAsset(name, type) };
		public Object[] LoadAllAssets() => GetAllAssetNames().Select(n => LoadAsset(n)).Where(o => o).ToArray();
		public string[] GetAllAssetNames() => entries?.Keys.ToArray() ?? new string[0];
		public bool Contains(string name) => entries == null || Entry(name) != null;
		/// <summary>
		/// Unlike Unity, where passing true also destroys every object already loaded from the
		/// bundle, this stub ignores the flag and only marks the bundle itself as destroyed.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public static class Caching {
		public static bool ready => true;
		public static bool enabled { get; set; } = true;
		/// <summary>
		/// Unlike Unity, which deletes cached bundles, both clearing calls here report success
		/// without doing anything, and spaceOccupied below is always zero.
		/// </summary>
		public static bool ClearCache() => true;
		public static bool CleanCache() => true;
		public static long spaceOccupied => 0;
	}
}
