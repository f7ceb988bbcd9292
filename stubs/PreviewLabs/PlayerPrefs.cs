// Stand-in for PreviewLabs.PlayerPrefs (file-backed PlayerPrefs replacement): typed values kept in memory,
// loaded on first use from PlayerPrefs.txt under Application.persistentDataPath and written by Flush().
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace PreviewLabs {
	public static class PlayerPrefs {
		const string FileName = "PlayerPrefs.txt";
		static readonly object sync = new object();
		static Dictionary<string, object> values;
		static bool changed;

		static string FilePath { get { return Path.Combine(UnityEngine.Application.persistentDataPath, FileName); } }

		// File format: a JSON object, each key holding [typeLetter, value] with type i(nt), f(loat), s(tring), b(ool).
		static Dictionary<string, object> Values {
			get {
				if (values != null) return values;
				var loaded = new Dictionary<string, object>();
				var path = FilePath;
				if (File.Exists(path)) {
					try {
						using (var doc = JsonDocument.Parse(File.ReadAllText(path))) {
							foreach (var p in doc.RootElement.EnumerateObject()) {
								var type = p.Value[0].GetString();
								var v = p.Value[1];
								switch (type) {
								case "i": loaded[p.Name] = v.GetInt32(); break;
								case "f": loaded[p.Name] = v.GetSingle(); break;
								case "b": loaded[p.Name] = v.GetBoolean(); break;
								default: loaded[p.Name] = v.GetString(); break;
								}
							}
						}
					} catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is IOException) {
						UnityEngine.Debug.LogWarning("PreviewLabs.PlayerPrefs: unreadable " + path + ": " + e.Message);
					}
				}
				return values = loaded;
			}
		}

		static T Get<T>(string key, T defaultValue) {
			lock (sync) {
				return Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
			}
		}

		static void Set(string key, object value) {
			lock (sync) {
				Values[key] = value;
				changed = true;
			}
		}

		public static bool HasKey(string key) { lock (sync) return Values.ContainsKey(key); }

		public static void DeleteKey(string key) {
			lock (sync) changed |= Values.Remove(key);
		}

		public static void DeleteAll() {
			lock (sync) {
				Values.Clear();
				changed = true;
			}
		}

		public static void Flush() {
			lock (sync) {
				if (!changed || values == null) return;
				var path = FilePath;
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				using (var stream = new MemoryStream()) {
					using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true })) {
						w.WriteStartObject();
						foreach (var kv in values) {
							w.WriteStartArray(kv.Key);
							switch (kv.Value) {
							case int i: w.WriteStringValue("i"); w.WriteNumberValue(i); break;
							case float f: w.WriteStringValue("f"); w.WriteNumberValue(f); break;
							case bool b: w.WriteStringValue("b"); w.WriteBooleanValue(b); break;
							default: w.WriteStringValue("s"); w.WriteStringValue((string)kv.Value); break;
							}
							w.WriteEndArray();
						}
						w.WriteEndObject();
					}
					var tmp = path + ".tmp";
					File.WriteAllBytes(tmp, stream.ToArray());
					File.Move(tmp, path, true);
				}
				changed = false;
			}
		}

		// Stand-in only (tests): drops the in-memory copy, unflushed changes included; the next call re-reads the file.
		public static void Reload() {
			lock (sync) {
				values = null;
				changed = false;
			}
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool GetBool(string key) { return Get(key, false); }
		public static bool GetBool(string key, bool defaultValue) { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void SetBool(string key, bool value) { Set(key, value); }
	}
}
