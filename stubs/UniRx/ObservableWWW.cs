// Stand-in for UniRx's ObservableWWW (UniRx not available): UnityEngine.WWW requests as observables, run as
// coroutines on the dispatcher. A WWW error ends the stream with WWWErrorException; disposing stops the request.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx {
	public static class ObservableWWW {
		public static IObservable<string> Get(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) {
			return Fetch(() => new WWW(url, null, headers ?? new Dictionary<string, string>()), w => w.text, progress, true);
		}
		public static IObservable<byte[]> GetAndGetBytes(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) {
			return Fetch(() => new WWW(url, null, headers ?? new Dictionary<string, string>()), w => w.bytes, progress, true);
		}
		public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null) {
			return Fetch(() => new WWW(url, null, headers ?? new Dictionary<string, string>()), w => w, progress, false);
		}
		public static IObservable<string> Post(string url, byte[] postData, Dictionary<string, string> headers, IProgress<float> progress = null) {
			return Fetch(() => new WWW(url, postData, headers ?? new Dictionary<string, string>()), w => w.text, progress, true);
		}
		public static IObservable<byte[]> PostAndGetBytes(string url, byte[] postData, Dictionary<string, string> headers, IProgress<float> progress = null) {
			return Fetch(() => new WWW(url, postData, headers ?? new Dictionary<string, string>()), w => w.bytes, progress, true);
		}
		public static IObservable<WWW> PostWWW(string url, byte[] postData, Dictionary<string, string> headers, IProgress<float> progress = null) {
			return Fetch(() => new WWW(url, postData, headers ?? new Dictionary<string, string>()), w => w, progress, false);
		}

		// The request starts on subscription; the WWW is disposed afterwards unless it is itself the result.
		static IObservable<T> Fetch<T>(Func<WWW> request, Func<WWW, T> result, IProgress<float> progress, bool dispose) {
			return Observable.FromCoroutine<T>((observer, cancel) => FetchCore(request(), result, observer, progress, dispose, cancel));
		}

		static IEnumerator FetchCore<T>(WWW www, Func<WWW, T> result, IObserver<T> observer, IProgress<float> progress, bool dispose, CancellationToken cancel) {
			try {
				while (!www.isDone && !cancel.IsCancellationRequested) {
					progress?.Report(www.progress);
					yield return null;
				}
				if (cancel.IsCancellationRequested) yield break;
				progress?.Report(www.progress);
				if (!string.IsNullOrEmpty(www.error)) {
					observer.OnError(new WWWErrorException(www));
					yield break;
				}
				observer.OnNext(result(www));
				observer.OnCompleted();
			} finally {
				if (dispose || cancel.IsCancellationRequested) www.Dispose();
			}
		}
	}

	// The request's error (the WWW's error text, then the response body if any).
	public class WWWErrorException : Exception {
		/// <summary>
		/// UniRx's exception also exposes the WWW, its status code and response text as properties;
		/// this stub keeps only the message.
		/// </summary>
		public WWWErrorException(WWW www) : base(Describe(www)) { }

		static string Describe(WWW www) {
			string text;
			try { text = www.text; } catch (Exception) { text = null; }
			return string.IsNullOrEmpty(text) ? www.error : www.error + " " + text;
		}
	}
}
