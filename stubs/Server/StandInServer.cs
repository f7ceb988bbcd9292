// The servers' stand-in (the app's own hosts are not reachable): one HttpListener answering every endpoint the
// game calls from the data files in its data folder. The market (licence) endpoints always refuse.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Server {
	public class StandInServer {
		/// <summary>What the market answers to verify, purchase and restore: NoSubscription. Never 1 (paid) or 2 (trial).</summary>
		public const int REFUSED_STATUS = 11;
		static readonly string[] CONTENT_TYPE_NAMES = { null, "Tower", "Cake", "Ice", "Cookie", "Movie", "LunchPlate" };
		// ResourceInformation.ResourceType -> bundle directory and AssetBundle.EXTENSION_MAP extension.
		static readonly Dictionary<long, (string dir, string ext)> BUNDLE_TYPES = new Dictionary<long, (string, string)> {
			{ 1, ("SpriteSheets", ".png") }, { 2, ("RawImages", ".png") }, { 3, ("AudioItems", ".mp3") }, { 7, ("Animations", ".prefab") },
		};
		static readonly JsonSerializerOptions JSON_WRITE = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static readonly JsonDocumentOptions JSON_READ = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
		static readonly Regex SAFE_FILE = new Regex(@"^[A-Za-z0-9_@.\-]+$");

		readonly object gate = new object();
		readonly Dictionary<string, long> devices = new Dictionary<string, long>();
		readonly HashSet<string> tokens = new HashSet<string>();
		readonly Dictionary<long, long> plays = new Dictionary<long, long>();
		readonly List<string> log = new List<string>();
		readonly List<string> receipts = new List<string>();
		HttpListener listener;
		long nextDeviceId;
		JsonNode resources, newArrivals, appLinks, announcements;
		List<JsonNode> movies;

		/// <summary>The address it listens on, e.g. "http://127.0.0.1:5080/".</summary>
		public string prefix { get; private set; }
		public string dataDir { get; private set; }
		/// <summary>Where each request line is written (stdout by default; null for none).</summary>
		public TextWriter output { get; set; } = Console.Out;
		public bool isRunning { get { return listener != null && listener.IsListening; } }
		/// <summary>Every request so far: "METHOD host/path?query -> status".</summary>
		public IReadOnlyList<string> requestLog { get { lock (gate) return log.ToList(); } }
		/// <summary>Registered devices: installation hash -> user_device id.</summary>
		public IReadOnlyDictionary<string, long> registeredDevices { get { lock (gate) return new Dictionary<string, long>(devices); } }
		public IReadOnlyCollection<string> registeredTokens { get { lock (gate) return tokens.ToList(); } }
		/// <summary>Every receipt posted to set/purchase and set/restore (each one refused), as "method product_code receipt".</summary>
		public IReadOnlyList<string> receivedReceipts { get { lock (gate) return receipts.ToList(); } }
		/// <summary>The data folder shipped beside the built server.</summary>
		public static string defaultDataDir { get { return Path.Combine(AppContext.BaseDirectory, "ServerData"); } }

		/// <summary>Plays posted (set/movie/count/play) for a movie since Start.</summary>
		public long PlayCount(long movieId) {
			lock (gate) return plays.TryGetValue(movieId, out var n) ? n : 0;
		}

		public static string FreePrefix() {
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return "http://127.0.0.1:" + port + "/";
		}

		public static StandInServer StartOnFreePort(string dataDir = null, TextWriter output = null) {
			var server = new StandInServer { output = output };
			server.Start(FreePrefix(), dataDir);
			return server;
		}

		/// <summary>Loads the data (null: defaultDataDir) and starts answering on prefix.</summary>
		public void Start(string prefix, string dataDir = null) {
			if (isRunning) throw new InvalidOperationException("The server stand-in is already running.");
			this.prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
			this.dataDir = Path.GetFullPath(string.IsNullOrEmpty(dataDir) ? defaultDataDir : dataDir);
			resources = Load("resources.json");
			newArrivals = Load("new_arrivals.json");
			appLinks = Load("app_links.json");
			announcements = Load("announcements.json");
			movies = Load("movies.json")["movies"].AsArray().ToList();
			nextDeviceId = Long(Load("devices.json"), "first_id");
			listener = new HttpListener();
			listener.Prefixes.Add(this.prefix);
			listener.Start();
			var l = listener;
			Task.Run(() => Loop(l));
		}

		public void Stop() {
			var l = listener;
			listener = null;
			if (l != null) l.Close();
		}

		JsonNode Load(string name) {
			return JsonNode.Parse(Text(Path.Combine(dataDir, name)), null, JSON_READ);
		}

		// Data and pages may name this server as "{server}" (e.g. image URLs).
		string Text(string path) {
			return File.ReadAllText(path).Replace("{server}", prefix.TrimEnd('/'));
		}

		async Task Loop(HttpListener l) {
			while (l.IsListening) {
				HttpListenerContext context;
				try { context = await l.GetContextAsync(); } catch (Exception) { return; }
				_ = Task.Run(() => Handle(context));
			}
		}

		void Handle(HttpListenerContext context) {
			var request = context.Request;
			var host = (request.Headers["X-Original-Host"] ?? request.Url.Host).Split(':')[0].ToLowerInvariant();
			Reply reply;
			try {
				reply = Route(host, request.Url.AbsolutePath, Parameters(request));
			} catch (Exception e) {
				reply = Error(500, e.Message);
			}
			var line = request.HttpMethod + " " + host + request.Url.PathAndQuery + " -> " + reply.status;
			lock (gate) log.Add(line);
			output?.WriteLine(line);
			try {
				context.Response.StatusCode = reply.status;
				context.Response.ContentType = reply.type;
				context.Response.ContentLength64 = reply.body.Length;
				context.Response.OutputStream.Write(reply.body, 0, reply.body.Length);
				context.Response.Close();
			} catch (Exception) {
				// The caller went away.
			}
		}

		// Query and form-urlencoded body together; keys and values unescaped.
		static Dictionary<string, string> Parameters(HttpListenerRequest request) {
			var result = new Dictionary<string, string>();
			var text = request.Url.Query.TrimStart('?');
			if (request.HasEntityBody) {
				using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) text += "&" + reader.ReadToEnd();
			}
			foreach (var pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				var i = pair.IndexOf('=');
				result[Unescape(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? string.Empty : Unescape(pair.Substring(i + 1));
			}
			return result;
		}

		static string Unescape(string s) {
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		Reply Route(string host, string path, Dictionary<string, string> p) {
			Match m;
			// Market server (api[.stage].market-service.example/ja_JP/{APP}/...): always refuses.
			if ((m = Regex.Match(path, @"^/[^/]+/[^/]+/(?:get/(verify)|set/(purchase)|set/(restore))$")).Success) {
				if (p.ContainsKey("receipt")) lock (gate) receipts.Add(m.Groups[2].Value + m.Groups[3].Value + " " + p.GetValueOrDefault("product_code") + " " + p["receipt"]);
				return Refuse(m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value);
			}
			if (Regex.IsMatch(path, @"^/[^/]+/[^/]+/set/ticket/consume$"))
				return Json(new JsonObject { ["result"] = false, ["error_list"] = new JsonArray("No free trial ticket remains."), ["output_timestamp"] = Now() });
			if (Regex.IsMatch(path, @"^/[^/]+/[^/]+/get/resource/list$")) return ResourceList(p);
			// API server (api[.stage].service.example/{locale}/common/...).
			if (Regex.IsMatch(path, @"^/[^/]+/common/set/user/device/register$")) return RegisterDevice(p);
			if ((m = Regex.Match(path, @"^/[^/]+/common/set/user/token/(register|remove)$")).Success) return Token(p, m.Groups[1].Value == "register");
			if (Regex.IsMatch(path, @"^/[^/]+/common/get/application/link$")) return AppLink(p);
			if (Regex.IsMatch(path, @"^/[^/]+/common/get/announcement$")) return Announcement(p);
			// App server (api[.stage].app-service.example/ja_JP/PlayLab/...).
			if (Regex.IsMatch(path, @"^/[^/]+/[^/]+/get/movie/newArrival$"))
				return Json(new JsonObject { ["movie_list"] = new JsonArray(movies.Where(x => Bool(x, "is_newly")).OrderByDescending(x => Long(x, "id")).Select(x => (JsonNode)new JsonObject { ["id"] = Long(x, "id") }).ToArray()) });
			if (Regex.IsMatch(path, @"^/[^/]+/[^/]+/get/newArrival/list$")) return Updated(newArrivals, p, "new_arrival_list");
			if (Regex.IsMatch(path, @"^/[^/]+/[^/]+/set/movie/count/play$")) return Play(p);
			// Movie server (api.example/ja_JP/SampleApp/...).
			if (Regex.IsMatch(path, @"^/[^/]+/[^/]+/get/movie/list$")) return MovieList(p);
			if (Regex.IsMatch(path, @"^/[^/]+/[^/]+/get/movie/count$")) return Json(new JsonObject { ["movie_count"] = Select(movies, p).Count() });
			// Asset hosts (assets.example and the asset-bundle base URL): only files of known movies and listed bundles.
			if ((m = Regex.Match(path, @"/\d{4}/(movies|previews)/(\d{10})(\.mp4|_\.m3u8)$")).Success)
				return !KnownMovie(m.Groups[2].Value) ? Error(404, "no such movie") : m.Groups[3].Value == ".mp4" ? Serve("media/movie.mp4") : new Reply(200, "application/vnd.apple.mpegurl", Encoding.UTF8.GetBytes("#EXTM3U\n#EXT-X-ENDLIST\n"));
			if ((m = Regex.Match(path, @"/\d{4}/posters/(\d{10})\.png$")).Success)
				return KnownMovie(m.Groups[1].Value) ? Serve("images/poster.png") : Error(404, "no such movie");
			if ((m = Regex.Match(path, @"/\d{4}/MovieTextures/Reward/([^/]+\.mp4)$")).Success) return Serve("media/" + m.Groups[1].Value);
			if ((m = Regex.Match(path, @"/\d{4}/AssetBundles/(\d+)/[^/]+/([^/]+\.unity3d)$")).Success) return Bundle(int.Parse(m.Groups[1].Value), m.Groups[2].Value);
			if ((m = Regex.Match(path, @"^/images/([^/]+)$")).Success) return Serve("images/" + m.Groups[1].Value);
			// Web-view pages: the host decides (purchase: webview[-stage].example, manual: wv[.stage].play-portal.example).
			if (Regex.IsMatch(host, @"^webview(-stage)?\.example$") || path.Contains("purchase")) return Page("purchase.html", p);
			if (Regex.IsMatch(host, @"^wv(\.stage)?\.play-portal\.example$") || path.Contains("manual")) return Page("manual.html", p);
			if (path.Contains("privacy")) return Page("privacy.html", p);
			if (Regex.IsMatch(host, @"^www(\.stage)?\.play-portal\.example$") || path.Contains("agreement")) return Page("agreement.html", p);
			return Error(404, "no such endpoint");
		}

		static Reply Refuse(string method) {
			return Json(new JsonObject {
				[method] = new JsonObject { ["status"] = REFUSED_STATUS, ["expire_timestamp"] = 0, ["ticket_remain"] = 0 },
				["output_timestamp"] = Now(),
			});
		}

		Reply ResourceList(Dictionary<string, string> p) {
			if (!int.TryParse(p.GetValueOrDefault("content_type"), out var type) || type < 1 || type >= CONTENT_TYPE_NAMES.Length)
				return Error(400, "content_type must be 1 to 6");
			return Updated(resources[CONTENT_TYPE_NAMES[type]], p, "resource_list");
		}

		// A list with its "updated_timestamp": sent only when the caller's last_retrieve_timestamp is older.
		static Reply Updated(JsonNode data, Dictionary<string, string> p, string key) {
			var isUpdated = !long.TryParse(p.GetValueOrDefault("last_retrieve_timestamp"), out var last) || last < Long(data, "updated_timestamp");
			return Json(new JsonObject {
				["is_updated"] = isUpdated,
				[key] = isUpdated ? data[key].DeepClone() : new JsonArray(),
				["output_timestamp"] = Now(),
			});
		}

		Reply RegisterDevice(Dictionary<string, string> p) {
			if (string.IsNullOrEmpty(p.GetValueOrDefault("hash"))) return Error(400, "hash is required");
			long id;
			lock (gate) {
				if (!devices.TryGetValue(p["hash"], out id)) devices[p["hash"]] = id = nextDeviceId++;
			}
			return Json(new JsonObject { ["result"] = true, ["output_timestamp"] = Now(), ["user_device"] = new JsonObject { ["id"] = id } });
		}

		Reply Token(Dictionary<string, string> p, bool register) {
			var token = p.GetValueOrDefault("token");
			bool result;
			lock (gate) {
				if (string.IsNullOrEmpty(token)) result = false;
				else if (register) { tokens.Add(token); result = true; }
				else result = tokens.Remove(token);
			}
			return Json(new JsonObject { ["result"] = result, ["output_timestamp"] = Now() });
		}

		Reply AppLink(Dictionary<string, string> p) {
			var link = appLinks[p.GetValueOrDefault("type") ?? string.Empty];
			return Json(new JsonObject { ["found_count"] = link == null ? 0 : 1, ["application_link"] = link?.DeepClone() });
		}

		// type "" lists every announcement; a number lists those of that type.
		Reply Announcement(Dictionary<string, string> p) {
			var type = p.GetValueOrDefault("type");
			var list = announcements["announcement_list"].AsArray()
				.Where(x => string.IsNullOrEmpty(type) || Long(x, "type").ToString() == type)
				.Select(x => (JsonNode)new JsonObject { ["url_app"] = (string)x["url_app"], ["url_web"] = (string)x["url_web"], ["image"] = (string)x["image"] }).ToArray();
			return Json(new JsonObject { ["found_count"] = list.Length, ["announcement_list"] = new JsonArray(list) });
		}

		Reply Play(Dictionary<string, string> p) {
			if (!long.TryParse(p.GetValueOrDefault("movie_id"), out var id) || !KnownMovie(id.ToString()))
				return Json(new JsonObject { ["result"] = false, ["error_list"] = new JsonArray("Unknown movie_id."), ["output_timestamp"] = Now() });
			lock (gate) plays[id] = PlayCount(id) + 1;
			return Json(new JsonObject { ["result"] = true, ["output_timestamp"] = Now() });
		}

		// type 2 (Free): free movies only. tag_id_list[i]: movies with any of the tags. order_type 1-3 (Paid, Free,
		// Parent): most played first; any other: newest first. Optional offset/limit page the result.
		Reply MovieList(Dictionary<string, string> p) {
			var list = Select(movies, p);
			if (p.GetValueOrDefault("type") == "2") list = list.Where(x => Bool(x, "free"));
			list = int.TryParse(p.GetValueOrDefault("order_type"), out var order) && order >= 1 && order <= 3
				? list.OrderByDescending(x => Long(x, "play_count") + PlayCount(Long(x, "id"))).ThenBy(x => Long(x, "id"))
				: list.OrderByDescending(x => Bool(x, "is_newly")).ThenByDescending(x => Long(x, "id"));
			if (int.TryParse(p.GetValueOrDefault("offset"), out var offset)) list = list.Skip(offset);
			if (int.TryParse(p.GetValueOrDefault("limit"), out var limit)) list = list.Take(limit);
			return Json(new JsonObject { ["movie_list"] = new JsonArray(list.Select(x => (JsonNode)new JsonObject {
				["id"] = Long(x, "id"), ["title"] = (string)x["title"], ["duration"] = x["duration"].DeepClone(), ["size"] = x["size"].DeepClone(),
				["tag_id_list"] = x["tag_id_list"].DeepClone(), ["is_newly"] = Bool(x, "is_newly"),
			}).ToArray()) });
		}

		static IEnumerable<JsonNode> Select(IEnumerable<JsonNode> list, Dictionary<string, string> p) {
			var tags = p.Where(x => Regex.IsMatch(x.Key, @"^tag_id_list(\[\d*\])?$")).Select(x => long.TryParse(x.Value, out var t) ? t : -1).ToHashSet();
			return tags.Count == 0 ? list : list.Where(x => x["tag_id_list"].AsArray().Any(t => tags.Contains((long)t)));
		}

		bool KnownMovie(string id) {
			return long.TryParse(id, out var n) && movies.Any(x => Long(x, "id") == n);
		}

		// A bundle is served only when a resource list names it at that version.
		Reply Bundle(int version, string file) {
			file = Unescape(file);
			var listed = CONTENT_TYPE_NAMES.Skip(1).SelectMany(x => resources[x]["resource_list"].AsArray()).Any(x =>
				BUNDLE_TYPES.TryGetValue(Long(x, "resource_type"), out var t) && Long(x, "version") == version
				&& file == (t.dir + "/" + (string)x["name"]).Replace("/", "@").ToLowerInvariant() + t.ext + ".unity3d");
			return listed ? Serve("bundles/" + file) : Error(404, "no such bundle");
		}

		Reply Page(string name, Dictionary<string, string> p) {
			var html = Text(Path.Combine(dataDir, "pages", name)).Replace("{mode}", WebUtility.HtmlEncode(p.GetValueOrDefault("mode") ?? string.Empty));
			return new Reply(200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(html));
		}

		Reply Serve(string relative) {
			var parts = relative.Split('/');
			var path = Path.Combine(dataDir, parts[0], parts[1]);
			if (!SAFE_FILE.IsMatch(parts[1]) || !System.IO.File.Exists(path)) return Error(404, "no such file");
			var type = Path.GetExtension(path) switch { ".png" => "image/png", ".mp4" => "video/mp4", _ => "application/octet-stream" };
			return new Reply(200, type, System.IO.File.ReadAllBytes(path));
		}

		static long Now() {
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		static long Long(JsonNode node, string key) {
			return node?[key] == null ? 0 : node[key].GetValue<long>();
		}

		static bool Bool(JsonNode node, string key) {
			return node?[key] != null && node[key].GetValue<bool>();
		}

		static Reply Json(JsonNode node) {
			return new Reply(200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(node.ToJsonString(JSON_WRITE)));
		}

		static Reply Error(int status, string message) {
			var reply = Json(new JsonObject { ["result"] = false, ["error_list"] = new JsonArray(message), ["output_timestamp"] = Now() });
			return new Reply(status, reply.type, reply.body);
		}

		record Reply(int status, string type, byte[] body);
	}
}
