// Stand-in for UnityEngine.WWW/WWWForm (engine not available): real HTTP with System.Net.Http on a background task.
// Every http(s) request goes to GAME_SERVER_URL (default http://127.0.0.1:5080) keeping path and query; the original
// host travels in the header X-Original-Host. file:// URLs read the local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW : CustomYieldInstruction, IDisposable {
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true, UseCookies = false }) { Timeout = TimeSpan.FromSeconds(60) };
		readonly Task task;
		byte[] body;
		string err;
		Dictionary<string, string> headersIn = new Dictionary<string, string>();
		Texture2D tex;
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			this.url = url;
			task = Task.Run(() => Send(url, postData, headers));
		}
		/// <summary>
		/// The version and crc arguments are ignored and nothing is cached, so each call starts a
		/// plain download; Unity's LoadFromCacheOrDownload keeps bundles in a versioned cache and
		/// checks the CRC.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => new WWW(url);

		public static Uri Redirect(string url, out string originalHost) {
			var u = new Uri(url);
			originalHost = u.Authority;
			var server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(server)) server = "http://127.0.0.1:5080";
			return new Uri(server.TrimEnd('/') + u.PathAndQuery);
		}

		async Task Send(string url, byte[] postData, Dictionary<string, string> headers) {
			try {
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || File.Exists(url)) {
					var path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
					if (File.Exists(path)) body = File.ReadAllBytes(path);
					else err = "Couldn't open file " + path;
					return;
				}
				var target = Redirect(url, out var host);
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
				req.Headers.TryAddWithoutValidation("X-Original-Host", host);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var h in headers) {
						if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) {
							req.Content ??= new ByteArrayContent(new byte[0]);
							req.Content.Headers.Remove("Content-Type");
							req.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
						} else if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				if (postData != null && !req.Content.Headers.Contains("Content-Type")) req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				using var resp = await client.SendAsync(req);
				body = await resp.Content.ReadAsByteArrayAsync();
				var hs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["STATUS"] = $"HTTP/{resp.Version} {(int)resp.StatusCode} {resp.ReasonPhrase}" };
				foreach (var h in resp.Headers.Concat(resp.Content.Headers)) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				headersIn = hs;
				if ((int)resp.StatusCode >= 400) err = $"{(int)resp.StatusCode} {resp.ReasonPhrase}";
			} catch (Exception e) {
				err = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
			}
		}

		public string url { get; }
		public bool isDone => task.IsCompleted;
		public override bool keepWaiting => !isDone;
		/// <summary>
		/// Progress jumps from 0 to 1 only when the task completes, and bytesDownloaded stays 0
		/// until then; Unity reports fractional progress during the transfer.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
		public float uploadProgress => isDone ? 1f : 0f;
		public int bytesDownloaded => isDone ? body?.Length ?? 0 : 0;
		public string error { get { Wait(); return err; } }
		public byte[] bytes { get { Wait(); return body ?? new byte[0]; } }
		public int size => bytes.Length;
		public string text {
			get {
				var b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Dictionary<string, string> responseHeaders { get { Wait(); return headersIn; } }
		public Texture2D texture {
			get {
				if (tex == null) { tex = new Texture2D(8, 8) { name = url }; tex.LoadImage(bytes); }
				return tex;
			}
		}
		public Texture2D textureNonReadable => texture;
		public void LoadImageIntoTexture(Texture2D t) { t.LoadImage(bytes); }
		public AudioClip audioClip => GetAudioClip();
		public AudioClip GetAudioClip(bool threeD = false) => GetAudioClip(threeD, false);
		public AudioClip GetAudioClip(bool threeD, bool stream) => GetAudioClip(threeD, stream, AudioType.UNKNOWN);
		// the clip's length is taken from a WAV header when there is one; otherwise it is a silent one-second placeholder
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) {
			var b = bytes;
			if (b.Length > 44 && Encoding.ASCII.GetString(b, 0, 4) == "RIFF" && Encoding.ASCII.GetString(b, 8, 4) == "WAVE") {
				int ch = BitConverter.ToInt16(b, 22), rate = BitConverter.ToInt32(b, 24), bits = BitConverter.ToInt16(b, 34);
				int n = (b.Length - 44) / Math.Max(1, ch * bits / 8);
				return AudioClip.Create(url, n, ch, rate, stream);
			}
			return AudioClip.Placeholder(url);
		}
		public AssetBundle assetBundle => bundle ??= (error == null ? AssetBundle.LoadFromMemory(bytes) : null);
		/// <summary>
		/// Dispose does nothing here, so the request keeps running. In Unity, disposing a WWW that
		/// is still downloading aborts the download.
		/// </summary>
		public void Dispose() { }
		void Wait() { if (!task.IsCompleted) task.Wait(); }

		public static string EscapeURL(string s) => EscapeURL(s, Encoding.UTF8);
		public static string EscapeURL(string s, Encoding e) {
			if (s == null) return null;
			var sb = new StringBuilder();
			foreach (var b in e.GetBytes(s)) {
				char c = (char)b;
				if (char.IsAsciiLetterOrDigit(c) || "-_.*!'()".IndexOf(c) >= 0 && b < 128) sb.Append(c);
				else if (c == ' ') sb.Append('+');
				else sb.Append('%').Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
		public static string UnEscapeURL(string s) => UnEscapeURL(s, Encoding.UTF8);
		/// <summary>
		/// The encoding argument is ignored and the string is always decoded as UTF-8, unlike
		/// Unity, which decodes with the given encoding.
		/// </summary>
		public static string UnEscapeURL(string s, Encoding e) => s == null ? null : WebUtility.UrlDecode(s);
	}

	public class WWWForm {
		readonly List<(string name, byte[] data, string file, string type)> fields = new List<(string, byte[], string, string)>();
		readonly string boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);
		bool multipart;
		public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
		public void AddField(string fieldName, string value, Encoding e) => fields.Add((fieldName, e.GetBytes(value ?? ""), null, "text/plain; charset=\"utf-8\""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, null, null);
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, null);
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) {
			multipart = true;
			fields.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		}
		public Dictionary<string, string> headers => new Dictionary<string, string> {
			["Content-Type"] = multipart ? $"multipart/form-data; boundary=\"{boundary}\"" : "application/x-www-form-urlencoded"
		};
		public byte[] data {
			get {
				var m = new MemoryStream();
				void W(string s) { var b = Encoding.UTF8.GetBytes(s); m.Write(b, 0, b.Length); }
				if (!multipart) {
					W(string.Join("&", fields.Select(f => WWW.EscapeURL(f.name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(f.data)))));
					return m.ToArray();
				}
				foreach (var f in fields) {
					W($"--{boundary}\r\nContent-Type: {f.type}\r\nContent-disposition: form-data; name=\"{f.name}\"");
					if (f.file != null) W($"; filename=\"{f.file}\"");
					W("\r\n\r\n");
					m.Write(f.data, 0, f.data.Length);
					W("\r\n");
				}
				W($"--{boundary}--\r\n");
				return m.ToArray();
			}
		}
	}
}
