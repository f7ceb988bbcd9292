using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Net;
using ZennoVik.Settings;
using ZennoVik.Libraries;
using UniRx;
using PreviewLabs;


namespace ZennoVik.Utilities
{
	/// <summary>
	/// Class HTTP.
	/// </summary>
	public class HTTP
	{
		/// <summary>
		/// The type of request method.
		/// </summary>
		private enum RequestMethod
		{
			/// <summary>
			/// GET.
			/// </summary>
			GET = 1,

			/// <summary>
			/// POST.
			/// </summary>
			POST = 2,
		}

		/// <summary>
		/// The type of error code.
		/// </summary>
		public enum ErrorCode
		{
			None = 0,

			/// <summary>
			/// HTTP error.
			/// </summary>
			ServerError = 1,

			/// <summary>
			/// Timeout.
			/// </summary>
			Timeout = 2,
		}

		/// <summary>
		/// The type of HTTP protocol.
		/// </summary>
		public enum Protocol
		{
			/// <summary>
			/// HTTP.
			/// </summary>
			HTTP = 1,

			/// <summary>
			/// HTTPS.
			/// </summary>
			HTTPS = 2,
		}


		/// <summary>
		/// The type of Host name.
		/// </summary>
		public enum HostType
		{
			/// <summary>
			/// The default Host name start with "www".
			/// </summary>
			Default = 1,
			/// <summary>
			/// The Host name for API server start with "api".
			/// </summary>
			API = 2,
			/// <summary>
			/// The Host name for WebView server start with "wv".
			/// </summary>
			WebView = 3,
		}


		/// <summary>
		/// The default timeout time in seconds.
		/// </summary>
		private const float DEFAULT_TIMEOUT = 30f;


		/// <summary>
		/// The default no cache flag.
		/// </summary>
		private const bool DEFAULT_NO_CACHE = true;


		/// <summary>
		/// The default retry count.
		/// </summary>
		private const int DEFAULT_RETRY_COUNT = 3;

		/// <summary>
		/// The default domain.
		/// </summary>
		#if UNITY_EDITOR
		private const string DEFAULT_DOMAIN = "sampleapp.example";
		#else
		private const string DEFAULT_DOMAIN = "sampleapp.example";
		#endif

		/// <summary>
		/// The protocol map.
		/// </summary>
		private static Dictionary<Protocol, string> _protocolMap = new System.Collections.Generic.Dictionary<Protocol, string>
		{
			{ Protocol.HTTP, "http" },
			{ Protocol.HTTPS, "https" },
		};

		/// <summary>
		/// The host name map.
		/// </summary>
		private static Dictionary<HostType, string> _hostNameMap = new System.Collections.Generic.Dictionary<HostType, string>
		{
			{ HostType.Default, "www" },
			{ HostType.API, "api" },
			{ HostType.WebView, "wv" },
		};


		/// <summary>
		/// Gets a value indicating whether this instance is connected.
		/// </summary>
		/// <value><c>true</c> if this instance is connected; otherwise, <c>false</c>.</value>
		public static bool isConnected
		{
			get
			{
				return UnityEngine.Application.internetReachability != NetworkReachability.NotReachable;
			}
			private set
			{
			}
		}


		/// <summary>
		/// Raises the internet reachability changed as observable event.
		/// </summary>
		public static IObservable<bool> OnInternetReachabilityChangedAsObservable()
		{
			return Observable.EveryUpdate().Select(_ => isConnected).Distinct();
		}

		/// <summary>
		/// Raises the internet reachability enabled as observable event.
		/// </summary>
		public static IObservable<Unit> OnInternetReachabilityEnabledAsObservable()
		{
			return OnInternetReachabilityChangedAsObservable().Where(x => x).Select(_ => Unit.Default);
		}

		/// <summary>
		/// Raises the internet reachability disabled as observable event.
		/// </summary>
		public static IObservable<Unit> OnInternetReachabilityDisabledAsObservable()
		{
			return OnInternetReachabilityChangedAsObservable().Where(x => !x).Select(_ => Unit.Default);
		}


		public static string CreateURLForWWW(string path, string domain = DEFAULT_DOMAIN, Protocol protocol = Protocol.HTTPS)
		{
			return CreateURL(path, domain, HostType.Default, protocol);
		}

		/// <summary>
		/// Creates the URL for API.
		/// </summary>
		/// <returns>The URL for API.</returns>
		/// <param name="path">Path.</param>
		/// <param name="domain">Domain.</param>
		/// <param name="protocol">Protocol.</param>
		public static string CreateURLForAPI(string path, string domain = DEFAULT_DOMAIN, Protocol protocol = Protocol.HTTPS)
		{
			return CreateURL(path, domain, HostType.API, protocol);
		}


		/// <summary>
		/// Creates the URL for web view.
		/// </summary>
		/// <returns>The URL for web view.</returns>
		/// <param name="path">Path.</param>
		/// <param name="domain">Domain.</param>
		/// <param name="protocol">Protocol.</param>
		public static string CreateURLForWebView(string path, string domain = DEFAULT_DOMAIN, Protocol protocol = Protocol.HTTPS)
		{
			return CreateURL(path, domain, HostType.WebView, protocol);
		}

		/// <summary>
		/// Creates the URL.
		/// </summary>
		/// <returns>The http.</returns>
		/// <param name="path">Path.</param>
		public static string CreateURL(string path, string domain, HostType hostType, Protocol protocol = Protocol.HTTPS)
		{
			if (!Regex.IsMatch(path, "^/")) path = "/" + path;
			path = path.Replace("{locale}", ZennoVik.Libraries.I18N.currentLocale.ToString());

			if (global::Debug.isDebugBuild == true && domain == DEFAULT_DOMAIN) {
				domain = "stage." + domain;
			}
			
			return string.Format("{0}://{1}.{2}{3}", _protocolMap[protocol], _hostNameMap[hostType], domain, path);
		}


		/// <summary>
		/// HTTP GET method.
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="requestHeaders">Request headers.</param>
		/// <param name="noCache">No cache flag.</param>
		/// <param name="timeout">Timeout.</param>
		/// <param name="onSuccessDelegate">On success delegate.</param>
		/// <param name="onFailureDelegate">On failure delegate.</param>
		public static void GET(string url, Dictionary<string, object> parameters = null, Dictionary<string, string> requestHeaders = null, bool noCache = DEFAULT_NO_CACHE, float timeout = DEFAULT_TIMEOUT, int retryCount = DEFAULT_RETRY_COUNT, OnSuccessDelegate onSuccessDelegate = null, OnProcessDelegate onProcessDelegate = null, OnFailureDelegate onFailureDelegate = null)
		{
			if (UnityEngine.Application.isEditor && !UnityEngine.Application.isPlaying) {
				#if UNITY_EDITOR
				// for test
				EditorCoroutine.Start(Request(RequestMethod.GET, url, parameters, requestHeaders, noCache, timeout, retryCount, onSuccessDelegate, onProcessDelegate, onFailureDelegate));
				#endif
			}
			else {
				Coroutiner.instance.StartCoroutine(Request(RequestMethod.GET, url, parameters, requestHeaders, noCache, timeout, retryCount, onSuccessDelegate, onProcessDelegate, onFailureDelegate));
			}
		}
		
		/// <summary>
		/// HTTP POST method.
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="requestHeaders">Request headers.</param>
		/// <param name="noCache">No cache flag.</param>
		/// <param name="timeout">Timeout.</param>
		/// <param name="onSuccessDelegate">On success delegate.</param>
		/// <param name="onFailureDelegate">On failure delegate.</param>
		public static void POST(string url, Dictionary<string, object> parameters = null, Dictionary<string, string> requestHeaders = null, bool noCache = DEFAULT_NO_CACHE, float timeout = DEFAULT_TIMEOUT, int retryCount = DEFAULT_RETRY_COUNT, OnSuccessDelegate onSuccessDelegate = null, OnProcessDelegate onProcessDelegate = null, OnFailureDelegate onFailureDelegate = null)
		{
			if (UnityEngine.Application.isEditor && !UnityEngine.Application.isPlaying) {
				#if UNITY_EDITOR
				// for test
				EditorCoroutine.Start(Request(RequestMethod.POST, url, parameters, requestHeaders, noCache, timeout, retryCount, onSuccessDelegate, onProcessDelegate, onFailureDelegate));
				#endif
			}
			else {
				Coroutiner.instance.StartCoroutine(Request(RequestMethod.POST, url, parameters, requestHeaders, noCache, timeout, retryCount, onSuccessDelegate, onProcessDelegate, onFailureDelegate));
			}
		}

		/// <summary>
		/// Creates the query string.
		/// </summary>
		/// <returns>The query string.</returns>
		/// <param name="parameterDict">Parameter dictionary.</param>
		/// <param name="prependQuestionMark">Prepend question mark.</param>
		public static string CreateQueryString(Dictionary<string, object> parameterDict, bool prependQuestionMark = true)
		{
			if (parameterDict == null || parameterDict.Count == 0) return string.Empty;
			string questionMark = prependQuestionMark == false ? string.Empty : "?";
			StringBuilder query = new StringBuilder();

			if (parameterDict != null && 0 < parameterDict.Count) {
				foreach (KeyValuePair<string, object> pair in parameterDict) {
					query.Append(0 >= query.Length ? questionMark : "&");
					query.Append(WWW.EscapeURL(pair.Key, Encoding.UTF8));
					query.Append("=");
					if (pair.Value is string) {
						query.Append(WWW.EscapeURL(Convert.ToString(pair.Value), System.Text.Encoding.UTF8));
					} else {
						query.Append(pair.Value.ToString());
					}
				}
			}

			return query.ToString();
		}

		/// <summary>
		/// Request the specified requestMethod, url, parameter, noCache, timeout, retryCount, onSuccessDelegate, onProcessDelegate and onFailureDelegate.
		/// </summary>
		/// <param name="requestMethod">Request method.</param>
		/// <param name="url">URL.</param>
		/// <param name="parameters">Parameters.</param>
		/// <param name="requestHeaders">Request headers.</param>
		/// <param name="noCache">If set to <c>true</c> no cache.</param>
		/// <param name="timeout">Timeout.</param>
		/// <param name="retryCount">Retry count.</param>
		/// <param name="onSuccessDelegate">On success delegate.</param>
		/// <param name="onProcessDelegate">On process delegate.</param>
		/// <param name="onFailureDelegate">On failure delegate.</param>
		private static IEnumerator Request(RequestMethod requestMethod, string url, Dictionary<string, object> parameters, Dictionary<string, string> requestHeaders, bool noCache, float timeout, int retryCount, OnSuccessDelegate onSuccessDelegate, OnProcessDelegate onProcessDelegate, OnFailureDelegate onFailureDelegate)
		{
			while (true) {
				WWW request = null;

				if (requestMethod == RequestMethod.GET) {
					// クエリストリングを作成
					if (noCache == true) {
						if (parameters == null) parameters = new Dictionary<string, object>();
						parameters["_"] = (int)Time.time;
					}
					string queryString = CreateQueryString(parameters, prependQuestionMark : true);
					request = new WWW(url + queryString, null, CreateRequestHeaderMap(requestHeaders, url));
				} else {
					// フォームを構築
					WWWForm postParameters = new WWWForm();
					if (parameters != null) {
						foreach (KeyValuePair<string, object> pair in parameters) {
							if (pair.Value is string) {
								postParameters.AddField(pair.Key, Convert.ToString(pair.Value), Encoding.UTF8);
							} else if (pair.Value is AttachmentFile) {
								AttachmentFile file = (AttachmentFile)pair.Value;
								postParameters.AddBinaryData(file.fieldName, file.data, file.fileName, file.mimeType);
							} else {
								postParameters.AddField(pair.Key, Convert.ToString(pair.Value), Encoding.UTF8);
							}
						}
					}
					if (noCache == true) postParameters.AddField("_", (int)Time.time);
					else                 postParameters.AddField("_", "_");  // 鯖エラになるので、no-cacheではない場合は"_"をフィールドを送ることにしました
					request = new WWW(url, postParameters.data, CreateRequestHeaderMap(requestHeaders, url, postParameters));
				}

				System.DateTime dtStart = System.DateTime.Now;
				while (!request.isDone)
				{
					// プログラムでタイムアウトを判定
					System.TimeSpan ts = System.DateTime.Now - dtStart;
					if (timeout <= ts.TotalSeconds) {
						// タイムアウトしたがリトライ回数が残っていればリトライする
						if (0 < retryCount--) {
							request.Dispose();
							request = null;
							break;
						}
						// タイムアウトした場合はタイムアウトエラーを通知
						if (onFailureDelegate != null) onFailureDelegate(ErrorCode.Timeout, "The request timed out (via program).");
						request.Dispose();
						request = null;
						yield break;
					}

					// 処理中であれば進度を通知
					if (onProcessDelegate != null) onProcessDelegate(request.progress);
					yield return 0;
				}

				// タイムアウト後のリトライ
				if (request == null) continue;

				// 結果を返す
				yield return request;

				// 文字列取得ミスはめったにしかないので、リトライは行わない
				if (request.error != null) {
					string errorMessage = request.error;
					HTTP.ErrorCode errorCode;
					if ("The request timed out." == errorMessage) {
						// サーバーからのレスポンスにタイムアウトが発生した場合は、リトライカウントがあればリトライする
						if (0 < retryCount--) {
							request.Dispose();
							request = null;
							continue;
						}
						errorCode = ErrorCode.Timeout;
						errorMessage = "The request timed out (via server).";
					}
					else {
						// タイムアウトしなかった場合
						errorCode = ErrorCode.ServerError;
					}
					if (onFailureDelegate != null) onFailureDelegate(errorCode, errorMessage);
					request.Dispose();
					request = null;
					yield break;
				}
				else {
					if (onSuccessDelegate != null) onSuccessDelegate(request.text, request.responseHeaders);
					request.Dispose();
					request = null;
					yield break;
				}
			}
		}

		/// <summary>
		/// Determines whether this instance is zennovik domain the specified url.
		/// </summary>
		/// <param name="url">URL.</param>
		/// <returns><c>true</c> if this instance is zennovik domain the specified url; otherwise, <c>false</c>.</returns>
		private static bool IsZennoVikDomain(string url)
		{
			return Regex.IsMatch(url, "^https?://(([^.]+\\.)*(sampleapp\\.(example|[a-z]+)|photoapp\\.example)|localhost|127\\.0\\.0\\.1|192\\.168\\.\\d{1,3}\\.\\d{1,3}(:\\d+)?)/");
		}


		/// <summary>
		/// Creates the request header map.
		/// </summary>
		/// <returns>The request header map.</returns>
		/// <param name="originalRequestHeaders">Original request headers.</param>
		/// <param name="url">URL.</param>
		/// <param name="postParameters">Post parameters.</param>
		public static Dictionary<string, string> CreateRequestHeaderMap(Dictionary<string, string> originalRequestHeaders, string url, WWWForm postParameters = null)
		{
			Dictionary<string, string> headers = new Dictionary<string, string>();

			// リクエストヘッダ情報を引数<originalRequestHeaders>から構築します。
			if (originalRequestHeaders != null) {
				foreach (KeyValuePair<string, string> pair in originalRequestHeaders) {
					headers[pair.Key] = pair.Value;
				}
			}


			// リクエストヘッダ情報を引数<postParameters>から構築します。
			if (postParameters != null && postParameters.headers != null) {
				foreach (KeyValuePair<string, string> pair in postParameters.headers) {
					headers[pair.Key] = pair.Value;
				}
			}


			// {ドメイン}リソースにアクセスする場合限定で以下を設定します。
			if (IsZennoVikDomain(url)) {

				headers[REQUEST_HEADER_KEY_APPLICATION_ID] = SettingAbstract<ZennoVikSetting>.instance.ksApplicationId.ToString();
				headers[REQUEST_HEADER_KEY_APPLICATION_HASH] = SettingAbstract<ZennoVikSetting>.instance.ksApplicationHash;

				headers[REQUEST_HEADER_KEY_APP_BUILD_REVISION] = SettingAbstract<BuildSetting>.instance.appBuildRevision;

				headers[REQUEST_HEADER_KEY_DEVICE_NAME] = SystemInfo.deviceModel;
				headers[REQUEST_HEADER_KEY_DEVICE_TYPE] = "1";
				headers[REQUEST_HEADER_KEY_DEVICE_WIDTH] = UnityEngine.Screen.width.ToString();
				headers[REQUEST_HEADER_KEY_DEVICE_HEIGHT] = UnityEngine.Screen.height.ToString();

				headers[REQUEST_HEADER_KEY_PLATFORM_TYPE] = "1";
				headers[REQUEST_HEADER_KEY_OS_TYPE] = "1";

				headers[REQUEST_HEADER_KEY_PLATFORM_VERSION] = Regex.Replace(SystemInfo.operatingSystem, "^Android OS ([0-9.]+).*", "$1");
				headers[REQUEST_HEADER_KEY_OS_VERSION] = Regex.Replace(SystemInfo.operatingSystem, "^Android OS ([0-9.]+).*", "$1");
				headers[REQUEST_HEADER_KEY_MARKET_TYPE] = "1";
				headers[REQUEST_HEADER_KEY_MARKET_API_VERSION] = "2";

				// ユーザー情報を設定
				if (0 < PreviewLabs.PlayerPrefs.GetInt("ZennoVik.Utilities.API.userDeviceId", 0) && !string.IsNullOrEmpty(PreviewLabs.PlayerPrefs.GetString("ZennoVik.Utilities.API.userDeviceHash", string.Empty))) {
					headers[REQUEST_HEADER_KEY_USER_DEVICE_ID] = PreviewLabs.PlayerPrefs.GetInt("ZennoVik.Utilities.API.userDeviceId").ToString();
					headers[REQUEST_HEADER_KEY_USER_DEVICE_HASH] = PreviewLabs.PlayerPrefs.GetString("ZennoVik.Utilities.API.userDeviceHash");
				}
			}

			return headers;
		}


		/// <summary>
		/// Delegate On success. 
		/// </summary>
		public delegate void OnSuccessDelegate(string responseText, Dictionary<string, string> responseHeaders);

		/// <summary>
		/// Delegate On process. 
		/// </summary>
		public delegate void OnProcessDelegate(float progress);
		
		/// <summary>
		/// Delegate On failure. 
		/// </summary>
		public delegate void OnFailureDelegate(ErrorCode errorCode, string errorMessage);

		/// <summary>
		/// Request header key: application-id
		/// </summary>
		private const string REQUEST_HEADER_KEY_APPLICATION_ID = "X-APPLICATION-ID";

		/// <summary>
		/// Request header key: application-hash
		/// </summary>
		private const string REQUEST_HEADER_KEY_APPLICATION_HASH = "X-APPLICATION-HASH";


		/// <summary>
		/// Request header key: user-device-id
		/// </summary>
		private const string REQUEST_HEADER_KEY_USER_DEVICE_ID = "X-USER-DEVICE-ID";

		/// <summary>
		/// Request header key: user-device-hash
		/// </summary>
		private const string REQUEST_HEADER_KEY_USER_DEVICE_HASH = "X-USER-DEVICE-HASH";

		

		/// <summary>
		/// Request header key: application-build-revision
		/// </summary>
		private const string REQUEST_HEADER_KEY_APP_BUILD_REVISION = "X-APP-BUILD-REVISION";

		/// <summary>
		/// Request header key: device-name
		/// </summary>
		private const string REQUEST_HEADER_KEY_DEVICE_NAME = "X-DEVICE-NAME";

		/// <summary>
		/// Request header key: device-type
		/// </summary>
		private const string REQUEST_HEADER_KEY_DEVICE_TYPE = "X-DEVICE-TYPE";

		/// <summary>
		/// Request header key: device-width
		/// </summary>
		private const string REQUEST_HEADER_KEY_DEVICE_WIDTH = "X-DEVICE-WIDTH";

		/// <summary>
		/// Request header key: device-height
		/// </summary>
		private const string REQUEST_HEADER_KEY_DEVICE_HEIGHT = "X-DEVICE-HEIGHT";

		/// <summary>
		/// Request header key: platform-type
		/// </summary>
		private const string REQUEST_HEADER_KEY_PLATFORM_TYPE = "X-PLATFORM-TYPE";

		/// <summary>
		/// Request header key: platform-version
		/// </summary>
		private const string REQUEST_HEADER_KEY_PLATFORM_VERSION = "X-PLATFORM-VERSION";

		/// <summary>
		/// Request header key: market-type
		/// </summary>
		private const string REQUEST_HEADER_KEY_MARKET_TYPE = "X-MARKET-TYPE";

		/// <summary>
		/// Request header key: market-api-version
		/// </summary>
		private const string REQUEST_HEADER_KEY_MARKET_API_VERSION = "X-MARKET-API-VERSION";

		/// <summary>
		/// Request header key: os-type
		/// </summary>
		private const string REQUEST_HEADER_KEY_OS_TYPE = "X-OS-TYPE";

		/// <summary>
		/// Request header key: os-version
		/// </summary>
		private const string REQUEST_HEADER_KEY_OS_VERSION = "X-OS-VERSION";


		/// <summary>
		/// HTTP POST FILE
		/// </summary>
		/// <param name="isDebugBuild">イベント処理のため、引数にfalseをする</param>
		/// <param name="url">URL.</param>
		/// <param name="parameters">Parameters.</param>
		/// <param name="requestHeaders">Request herders.</param>
		/// <param name="onSuccessDelegate">On success delegate.</param>
		/// <param name="onFailureDelegate">On failure delegate.</param>
		public static void AsyncPOST(bool isDebugBuild, string url, Dictionary<string, object> parameters = null, Dictionary<string, string> requestHeaders = null, OnSuccessDelegate onSuccessDelegate = null, OnFailureDelegate onFailureDelegate = null)
		{
			// リクエストを作成する
			StringBuilder requestQuery = new StringBuilder();
			if (parameters != null) {
				foreach (KeyValuePair<string, object> pair in parameters) {
					requestQuery.Append(0 >= requestQuery.Length ? string.Empty : "&");
					requestQuery.Append(WWW.EscapeURL(pair.Key));
					requestQuery.Append("=");
					requestQuery.Append(WWW.EscapeURL(pair.Value.ToString()));
				}
			}
			
			byte[] requestBody = Encoding.UTF8.GetBytes(requestQuery.ToString());
			
			try {
				// 追加パラメータを上書き
				WebRequest request = WebRequest.Create(url);
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
				request.ContentLength = requestBody.Length;	
				request.Proxy = null;
				
				// ヘッダを設定する
				if (requestHeaders != null) {
					foreach (KeyValuePair<string, string> pair in requestHeaders) {
						request.Headers[pair.Key] = pair.Value.ToString();
					}
				}
				
				// 送信開始
				Stream requestStream = request.GetRequestStream();
				requestStream.Write(requestBody, 0, requestBody.Length);
				requestStream.Close();
				
				// 送信終了
				using (WebResponse response = request.GetResponse()) {
				if (response != null) {
					if (onSuccessDelegate != null) {
						// 受信リストリーム開始
						Stream responseStream = response.GetResponseStream();
						StreamReader responseStreamReader = new StreamReader(responseStream, System.Text.Encoding.GetEncoding("UTF-8")); 

						// ヘッダに受信ヘッダーを追加
						Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
						for (int i = 0; i < response.Headers.Count; ++i) {
							responseHeaders[response.Headers.GetKey(i)] = response.Headers[i];
						}
						onSuccessDelegate(responseStreamReader.ReadToEnd(), responseHeaders);

						// 受信ストリーム閉じる
						responseStreamReader.Close();
						responseStream.Close();
					}
				} else {
					if (onFailureDelegate != null) onFailureDelegate(ErrorCode.ServerError, "Failed to upload play photo");
				}
				}
			}
			catch (System.Exception e) {
				// 受信したらエラー
				if (onFailureDelegate != null) onFailureDelegate(ErrorCode.ServerError, e.Message);

			}
		}


		/// <summary>
		/// 添付ファイルのデータ構造
		/// </summary>
		public struct AttachmentFile
		{
			/// <summary>
			/// The field name
			/// </summary>
			public string fieldName;

			/// <summary>
			/// The name of the file.
			/// </summary>
			public string fileName;

			/// <summary>
			/// The data.
			/// </summary>
			public byte[] data;

			/// <summary>
			/// The type of the mime.
			/// </summary>
			public string mimeType;
		}
	}
}
