// Stand-in for UniRx's Unity bridges (UniRx not available): coroutines as observables and back (run on the hidden
// dispatcher), EveryUpdate, ObserveEveryValueChanged, and the GameObject-lifetime operators.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UniRx.Triggers;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx {
	public static partial class Observable {
		// The coroutine runs on the dispatcher from subscription (its first step at once) and stops when the
		// subscription is disposed; it emits through the observer it is given.
		public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine) {
			return FromCoroutine<T>((observer, cancel) => coroutine(observer));
		}

		internal static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine) {
			return Rx.Create<T>(observer => {
				var cancel = new BooleanDisposable();
				var token = new CancellationToken(cancel);
				var guarded = new AnonymousObserver<T>(
					x => { if (!cancel.IsDisposed) observer.OnNext(x); },
					e => { if (!cancel.IsDisposed) observer.OnError(e); },
					() => { if (!cancel.IsDisposed) observer.OnCompleted(); });
				MainThreadDispatcher.StartUpdateCoroutine(RunUntilCancelled(coroutine(guarded, token), token));
				return cancel;
			});
		}

		static IEnumerator RunUntilCancelled(IEnumerator routine, CancellationToken cancel) {
			try {
				while (!cancel.IsCancellationRequested && routine.MoveNext()) yield return routine.Current;
			} finally {
				(routine as IDisposable)?.Dispose();
			}
		}

		// The frame count from 0, once per frame from the next frame on.
		public static IObservable<long> EveryUpdate() {
			return FromCoroutine<long>((observer, cancel) => EveryUpdateCore(observer, cancel));
		}

		static IEnumerator EveryUpdateCore(IObserver<long> observer, CancellationToken cancel) {
			long count = 0;
			while (true) {
				yield return null;
				if (cancel.IsCancellationRequested) yield break;
				observer.OnNext(count++);
			}
		}

		// Runs on the dispatcher until the source ends: on completion onResult gets the last value (if any), on
		// error onError gets the exception (thrown in the coroutine when not given).
		public static Coroutine StartAsCoroutine<T>(this IObservable<T> source, CancellationToken cancel = default(CancellationToken)) {
			return StartAsCoroutine(source, _ => { }, Rethrow, cancel);
		}
		public static Coroutine StartAsCoroutine<T>(this IObservable<T> source, Action<Exception> onError, CancellationToken cancel = default(CancellationToken)) {
			return StartAsCoroutine(source, _ => { }, onError, cancel);
		}
		public static Coroutine StartAsCoroutine<T>(this IObservable<T> source, Action<T> onResult, Action<Exception> onError, CancellationToken cancel = default(CancellationToken)) {
			return MainThreadDispatcher.StartUpdateCoroutine(AwaitCore(source, onResult, onError, cancel));
		}

		static void Rethrow(Exception e) { ExceptionDispatchInfo.Capture(e).Throw(); }

		sealed class AwaitState<T> : IObserver<T> {
			internal volatile bool done;
			internal bool hasValue;
			internal T value;
			internal Exception error;
			public void OnNext(T x) { value = x; hasValue = true; }
			public void OnError(Exception e) { error = e; done = true; }
			public void OnCompleted() { done = true; }
		}

		static IEnumerator AwaitCore<T>(IObservable<T> source, Action<T> onResult, Action<Exception> onError, CancellationToken cancel) {
			var state = new AwaitState<T>();
			using (source.Subscribe(state)) {
				while (!state.done && !cancel.IsCancellationRequested) yield return null;
			}
			if (cancel.IsCancellationRequested) yield break;
			if (state.error != null) onError(state.error);
			else if (state.hasValue) onResult(state.value);
		}

		// Completes when the component's GameObject is destroyed (at once if it already is).
		public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, Component target) {
			return Rx.TakeUntil(source, ObservableDestroyTrigger.OnDestroyAsObservable(target == null ? null : target.gameObject));
		}

		// Subscribes to the source again each time it completes, until the GameObject is destroyed. A source that
		// completes during its own subscription is subscribed again in the next frame, not at once.
		public static IObservable<T> RepeatUntilDestroy<T>(this IObservable<T> source, GameObject target) {
			return Rx.Create<T>(observer => {
				var serial = new System.Reactive.Disposables.SerialDisposable();
				var stopped = false;
				Action subscribe = null;
				subscribe = () => {
					if (stopped) return;
					if (target == null) { stopped = true; observer.OnCompleted(); return; }
					var subscribing = true;
					var completedAtOnce = false;
					var inner = new System.Reactive.Disposables.SingleAssignmentDisposable();
					serial.Disposable = inner;
					inner.Disposable = source.Subscribe(new AnonymousObserver<T>(observer.OnNext, e => { stopped = true; observer.OnError(e); }, () => {
						if (subscribing) completedAtOnce = true;
						else subscribe();
					}));
					subscribing = false;
					if (completedAtOnce) serial.Disposable = FrameScheduler.Instance.Schedule(subscribe);
				};
				var destroyed = ObservableDestroyTrigger.OnDestroyAsObservable(target).Subscribe(new AnonymousObserver<Unit>(_ => {
					if (stopped) return;
					stopped = true;
					serial.Dispose();
					observer.OnCompleted();
				}, _ => { }, () => { }));
				subscribe();
				return new System.Reactive.Disposables.CompositeDisposable(serial, destroyed, System.Reactive.Disposables.Disposable.Create(() => stopped = true));
			});
		}
	}

	public static class ObserveExtensions {
		// The property's value at once, then each frame it differs from the last one sent; completes when the
		// source (a UnityEngine.Object) is destroyed.
		public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector) where TSource : class {
			return Observable.FromCoroutine<TProperty>((observer, cancel) => EveryValueChanged(source, propertySelector, observer, cancel));
		}

		static IEnumerator EveryValueChanged<TSource, TProperty>(TSource source, Func<TSource, TProperty> selector, IObserver<TProperty> observer, CancellationToken cancel) where TSource : class {
			var unityObject = source as UnityEngine.Object;
			Func<bool> gone = () => ReferenceEquals(unityObject, null) ? source == null : unityObject == null;
			if (gone()) { observer.OnCompleted(); yield break; }
			var comparer = EqualityComparer<TProperty>.Default;
			var current = selector(source);
			observer.OnNext(current);
			while (true) {
				yield return null;
				if (cancel.IsCancellationRequested) yield break;
				if (gone()) { observer.OnCompleted(); yield break; }
				var value = selector(source);
				if (comparer.Equals(current, value)) continue;
				current = value;
				observer.OnNext(value);
			}
		}
	}
}
