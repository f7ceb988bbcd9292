using System;
using UnityEngine;
using System.Collections.Generic; // for Dictionary;
using System.Text; // for Encoding.UTF8.GetBytes
using UniRx; // rx definitions under UniRx Namespace: Observable, ObservableWWW
using System.Text.RegularExpressions; // for Regex
using ZennoVik.Utilities; // for HTTP Utility
using ZennoVik; // for Extensions

namespace ZennoVik
{
	/// <summary>
	/// Rx (UniRx) による HTTP 通信処理を定義します。
	/// </summary>
	public static class ObservableHTTP
	{
		#region constants

		/// <summary>
		/// HTTP コネクションのタイムアウト閾値 (秒) のデフォルト値
		/// </summary>
		private const double DEFAULT_TIMEOUT_THRESHOLD = 30.0; // in seconds

		/// <summary>
		/// デフォルトリトライ回数
		/// </summary>
		private const int DEFAULT_RETRY_COUNT = 3;

		#endregion

		#region public methods

		/// <summary>
		/// URL にアクセスし、GET を実行します。
		/// </summary>
		/// <param name="url">URL</param>
		/// <param name="parameters">クエリパラメータ</param>
		/// <param name="headers">リクエストヘッダ</param>
		/// <param name="noCache">
		///			Get パラメータに NOCACHE 情報を含めるかどうか
		/// </param>
		/// <param name="timeoutThreshold">HTTP リクエストタイムアウトの閾値</param>
		/// <param name="retryCount">HTTP リクエストの再試行回数</param>
		/// <returns>テキスト情報を通知する Observable</returns>
		public static IObservable<string> Get(
			string url,
			Dictionary<string, object> parameters = null,
			Dictionary<string, string> headers = null,
			bool noCache = true,
			double timeoutThreshold = DEFAULT_TIMEOUT_THRESHOLD, // in seconds
			int retryCount = DEFAULT_RETRY_COUNT
		) {
			// Defer rebuilds the URL, headers and no-cache timestamp on every subscription, so
			// each retry sends a fresh timestamp rather than replaying the first request.
			return Observable
				.Defer(() => {
					var url2 = url;
					// Only absolute http or https URLs get the query string appended; any other
					// URL is requested as given, with parameters and the no-cache timestamp
					// dropped.
					if (Regex.IsMatch(url, "^https?://")) {
						url2 = "{0}{1}".Sprintf(url2, CreateQueryString(parameters, noCache));
					}
					var headers1 = HTTP.CreateRequestHeaderMap(headers, url2);
					// The timeout applies to each attempt separately, so with the defaults (30
					// seconds, 3) the total wait can reach about 90 seconds before the error
					// reaches the subscriber.
					return ObservableWWW.Get(url2, headers1).Timeout(System.TimeSpan.FromSeconds(timeoutThreshold));
				})
				.Retry(retryCount)
				.AsObservable();
		}

		/// <summary>
		/// URL にアクセスし、GET を実行し、バイナリ情報を取得します。
		/// </summary>
		/// <param name="url">URL</param>
		/// <param name="parameters">クエリパラメータ</param>
		/// <param name="headers">リクエストヘッダ</param>
		/// <param name="noCache">
		///			Get パラメータに NOCACHE 情報を含めるかどうか
		/// </param>
		/// <param name="timeoutThreshold">HTTP リクエストタイムアウトの閾値</param>
		/// <param name="retryCount">HTTP リクエストの再試行回数</param>
		/// <returns>バイナリ情報を通知する Observable</returns>
		public static IObservable<byte[]> GetAndGetBytes(
			string url,
			Dictionary<string, object> parameters = null,
			Dictionary<string, string> headers = null,
			bool noCache = true,
			double timeoutThreshold = DEFAULT_TIMEOUT_THRESHOLD, // in seconds
			int retryCount = DEFAULT_RETRY_COUNT
		) {
			// Same pipeline as Get, but the response is delivered as raw bytes.
			return Observable
				.Defer(() => {
					var url2 = url;
					if (Regex.IsMatch(url, "^https?://")) {
						url2 = "{0}{1}".Sprintf(url2, CreateQueryString(parameters, noCache));
					}
					var headers1 = HTTP.CreateRequestHeaderMap(headers, url2);
					return ObservableWWW.GetAndGetBytes(url2, headers1).Timeout(System.TimeSpan.FromSeconds(timeoutThreshold));
				})
				.Retry(retryCount)
				.AsObservable();
		}

		/// <summary>
		/// URL にアクセスし、GET を実行し、レスポンス情報を取得します。
		/// </summary>
		/// <param name="url">URL</param>
		/// <param name="parameters">クエリパラメータ</param>
		/// <param name="headers">リクエストヘッダ</param>
		/// <param name="noCache">
		///			Get パラメータに NOCACHE 情報を含めるかどうか
		/// </param>
		/// <param name="timeoutThreshold">HTTP リクエストタイムアウトの閾値</param>
		/// <param name="retryCount">HTTP リクエストの再試行回数</param>
		/// <returns>レスポンス情報を通知する Observable</returns>
		public static IObservable<WWW> GetWWW(
			string url,
			Dictionary<string, object> parameters = null,
			Dictionary<string, string> headers = null,
			bool noCache = true,
			double timeoutThreshold = DEFAULT_TIMEOUT_THRESHOLD, // in seconds
			int retryCount = DEFAULT_RETRY_COUNT
		) {
			// Same pipeline as Get, but the WWW object itself is emitted so callers can read
			// headers or status.
			return Observable
				.Defer(() => {
					var url2 = url;
					if (Regex.IsMatch(url, "^https?://")) {
						url2 = "{0}{1}".Sprintf(url2, CreateQueryString(parameters, noCache));
					}
					var headers1 = HTTP.CreateRequestHeaderMap(headers, url2);
					return ObservableWWW.GetWWW(url2, headers1).Timeout(System.TimeSpan.FromSeconds(timeoutThreshold));
				})
				.Retry(retryCount)
				.AsObservable();
		}

		/// <summary>
		/// URL にアクセスし、POST を実行します。
		/// </summary>
		/// <param name="url">URL</param>
		/// <param name="parameters">クエリパラメータ</param>
		/// <param name="headers">リクエストヘッダ</param>
		/// <param name="noCache">
		///			Get パラメータに NOCACHE 情報を含めるかどうか
		/// </param>
		/// <param name="timeoutThreshold">HTTP リクエストタイムアウトの閾値</param>
		/// <param name="retryCount">HTTP リクエストの再試行回数</param>
		/// <returns>テキスト情報を通知する Observable</returns>
		public static IObservable<string> Post(
			string url,
			Dictionary<string, object> parameters = null,
			Dictionary<string, string> headers = null,
			bool noCache = true,
			double timeoutThreshold = DEFAULT_TIMEOUT_THRESHOLD, // in seconds
			int retryCount = DEFAULT_RETRY_COUNT
		) {
			// Defer re-encodes the form body on every subscription, so each retry carries a new
			// no-cache timestamp.
			return Observable
				.Defer(() => {
					var url2 = url;
					// POST sends the parameters as a UTF-8 body without a leading question mark;
					// the URL is used unchanged, with no scheme check.
					byte[] formData = Encoding.UTF8.GetBytes(CreateQueryString(parameters, noCache, false));
					var headers1 = HTTP.CreateRequestHeaderMap(headers, url2);
					return ObservableWWW.Post(url2, formData, headers1).Timeout(System.TimeSpan.FromSeconds(timeoutThreshold));
				})
				.Retry(retryCount)
				.AsObservable();
		}

		/// <summary>
		/// URL にアクセスし、POST を実行し、バイナリ情報を取得します。
		/// </summary>
		/// <param name="url">URL</param>
		/// <param name="parameters">クエリパラメータ</param>
		/// <param name="headers">リクエストヘッダ</param>
		/// <param name="noCache">
		///			Get パラメータに NOCACHE 情報を含めるかどうか
		/// </param>
		/// <param name="timeoutThreshold">HTTP リクエストタイムアウトの閾値</param>
		/// <param name="retryCount">HTTP リクエストの再試行回数</param>
		/// <returns>バイナリ情報を通知する Observable</returns>
		public static IObservable<byte[]> PostAndGetBytes(
			string url,
			Dictionary<string, object> parameters = null,
			Dictionary<string, string> headers = null,
			bool noCache = true,
			double timeoutThreshold = DEFAULT_TIMEOUT_THRESHOLD, // in seconds
			int retryCount = DEFAULT_RETRY_COUNT
		) {
			// Same pipeline as Post, but the response is delivered as raw bytes.
			return Observable
				.Defer(() => {
					var url2 = url;
					byte[] formData = Encoding.UTF8.GetBytes(CreateQueryString(parameters, noCache, false));
					var headers1 = HTTP.CreateRequestHeaderMap(headers, url2);
					return ObservableWWW.PostAndGetBytes(url2, formData, headers1).Timeout(System.TimeSpan.FromSeconds(timeoutThreshold));
				})
				.Retry(retryCount)
				.AsObservable();
		}

		/// <summary>
		/// URL にアクセスし、POST を実行し、レスポンス情報を取得します。
		/// </summary>
		/// <param name="url">URL</param>
		/// <param name="parameters">クエリパラメータ</param>
		/// <param name="headers">リクエストヘッダ</param>
		/// <param name="noCache">
		///			Get パラメータに NOCACHE 情報を含めるかどうか
		/// </param>
		/// <param name="timeoutThreshold">HTTP リクエストタイムアウトの閾値</param>
		/// <param name="retryCount">HTTP リクエストの再試行回数</param>
		/// <returns>レスポンス情報を通知する Observable</returns>
		public static IObservable<WWW> PostWWW(
			string url,
			Dictionary<string, object> parameters = null,
			Dictionary<string, string> headers = null,
			bool noCache = true,
			double timeoutThreshold = DEFAULT_TIMEOUT_THRESHOLD, // in seconds
			int retryCount = DEFAULT_RETRY_COUNT
		) {
			// Same pipeline as Post, but the WWW object itself is emitted.
			return Observable
				.Defer(() => {
					var url2 = url;
					byte[] formData = Encoding.UTF8.GetBytes(CreateQueryString(parameters, noCache, false));
					var headers1 = HTTP.CreateRequestHeaderMap(headers, url2);
					return ObservableWWW.PostWWW(url2, formData, headers1).Timeout(System.TimeSpan.FromSeconds(timeoutThreshold));
				})
				.Retry(retryCount)
				.AsObservable();
		}

		#endregion

		#region private methods

		/// <summary>
		/// クエリ文字列を組み立て、文字列として返します。
		/// ※ NOCACHE を指定した場合は、Timestamp (ミリ秒まで) もクエリパラメーターに含めます。
		/// </summary>
		/// <param name="parameters">クエリパラメーター</param>
		/// <param name="noCache">NOCACHE フラグ</param>
		/// <param name="prependQuestionMark">URL の先頭に ? を置くかどうか</param>
		/// <returns>組み立てた文字列</returns>
		private static string CreateQueryString(
			Dictionary<string, object> parameters = null,
			bool noCache = true,
			bool prependQuestionMark = true
		) {
			// An empty caller dictionary is swapped for a new one here, but a non-empty one is
			// used directly, so the "_" key below is written into the caller's own dictionary.
			if (parameters == null || parameters.Count == 0) {
				parameters = new Dictionary<string, object>();
			}
			if (noCache) {
				// NOCACHE を指定した場合は「クエリパラメーター専用」の
				// Timestamp も含めておく。
				parameters["_"] = System.DateTime.Now.UnixTimestamp();
			}
			return HTTP.CreateQueryString(parameters, prependQuestionMark);
		}
		#endregion
	}
}
