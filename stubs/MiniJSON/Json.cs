// Stand-in for MiniJSON.Json (the single-file MiniJSON library): parses JSON into Dictionary<string,object>,
// List<object>, string, long, double, bool or null and writes objects back out, on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON {
	public static class Json {
		// Returns null when the text is null or not valid JSON, as MiniJSON does.
		public static object Deserialize(string json) {
			if (json == null) return null;
			try {
				using (var doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		static object Convert(JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				var dict = new Dictionary<string, object>();
				foreach (var p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
				return dict;
			case JsonValueKind.Array:
				var list = new List<object>();
				foreach (var item in e.EnumerateArray()) list.Add(Convert(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number:
				var raw = e.GetRawText();
				// Here a number with an exponent, or one beyond the long range, becomes a double;
				// MiniJSON reads any number without '.' as a long, so such numbers give 0 there.
				if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out long l)) return l;
				return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}

		public static string Serialize(object obj) {
			using (var ms = new MemoryStream()) {
				using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					Write(w, obj);
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object value) {
			switch (value) {
			case null: w.WriteNullValue(); break;
			case string s: w.WriteStringValue(s); break;
			case char c: w.WriteStringValue(c.ToString()); break;
			case bool b: w.WriteBooleanValue(b); break;
			case IDictionary d:
				w.WriteStartObject();
				foreach (DictionaryEntry entry in d) {
					w.WritePropertyName(entry.Key.ToString());
					Write(w, entry.Value);
				}
				w.WriteEndObject();
				break;
			case IList list:
				w.WriteStartArray();
				foreach (var item in list) Write(w, item);
				w.WriteEndArray();
				break;
			case float f: w.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture)); break;
			case double dbl: w.WriteRawValue(dbl.ToString("R", CultureInfo.InvariantCulture)); break;
			case decimal m: w.WriteNumberValue(m); break;
			case sbyte or byte or short or ushort or int or uint or long:
				w.WriteNumberValue(System.Convert.ToInt64(value)); break;
			case ulong ul: w.WriteNumberValue(ul); break;
			default: w.WriteStringValue(value.ToString()); break;
			}
		}
	}
}
