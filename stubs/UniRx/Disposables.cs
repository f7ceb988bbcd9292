// Stand-in for UniRx's disposables (UniRx not available): Disposable.Empty, BooleanDisposable, CancellationToken
// and AddTo (dispose when a GameObject is destroyed).
using System;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx {
	public static class Disposable {
		public static readonly IDisposable Empty = System.Reactive.Disposables.Disposable.Empty;
	}

	public sealed class BooleanDisposable : IDisposable {
		volatile bool isDisposed;
		public bool IsDisposed { get { return isDisposed; } }
		public void Dispose() { isDisposed = true; }
	}

	// UniRx's takes an ICancelable; the game's ICancelable lives in src, so this one takes the BooleanDisposable
	// the code passes.
	public struct CancellationToken {
		readonly BooleanDisposable source;
		public CancellationToken(BooleanDisposable source) { this.source = source; }
		public bool IsCancellationRequested { get { return source != null && source.IsDisposed; } }
	}

	public static class DisposableExtensions {
		// Disposed when the GameObject is destroyed (at once if it already is).
		public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable {
			if (gameObject == null) {
				disposable.Dispose();
				return disposable;
			}
			ObservableDestroyTrigger.Get(gameObject).AddDisposableOnDestroy(disposable);
			return disposable;
		}

		public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable {
			return AddTo(disposable, gameObjectComponent == null ? null : gameObjectComponent.gameObject);
		}
	}
}
