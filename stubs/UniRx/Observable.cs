// Stand-in for UniRx's Observable operators and Subscribe extensions (UniRx not available). IObservable<T> and
// IObserver<T> are System's, as in UniRx on .NET 4. The plain Rx operators delegate to System.Reactive; every
// time-based one runs on Scheduler.MainThread (simulated frame time), as UniRx's do on Unity.
using System;
using System.Collections.Generic;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx {
	public static partial class Observable {
		static System.Reactive.Concurrency.IScheduler Frame { get { return FrameScheduler.Instance; } }

		public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) { return Rx.Create(subscribe); }
		public static IObservable<T> Defer<T>(Func<IObservable<T>> observableFactory) { return Rx.Defer(observableFactory); }
		public static IObservable<T> Return<T>(T value) { return Rx.Return(value); }

		public static IObservable<long> Interval(TimeSpan period) { return Rx.Interval(period, Frame); }
		public static IObservable<long> Timer(TimeSpan dueTime) { return Rx.Timer(dueTime, Frame); }

		// Runs the action/function on the thread pool (UniRx's default for Start) or the given scheduler.
		public static IObservable<Unit> Start(Action action) {
			return Rx.Start(action, Scheduler.ToRx(Scheduler.ThreadPool)).Select(_ => Unit.Default);
		}
		public static IObservable<T> Start<T>(Func<T> function, IScheduler scheduler) { return Rx.Start(function, Scheduler.ToRx(scheduler)); }

		// Waits for one value from every source and emits them as a list; no sources: completes at once.
		public static IObservable<IList<T>> Zip<T>(this IEnumerable<IObservable<T>> sources) {
			var list = new List<IObservable<T>>(sources);
			return list.Count == 0 ? Rx.Empty<IList<T>>() : Rx.Zip(list);
		}
		public static IObservable<TResult> Zip<TLeft, TRight, TResult>(this IObservable<TLeft> left, IObservable<TRight> right, Func<TLeft, TRight, TResult> selector) {
			return Rx.Zip(left, right, selector);
		}

		public static IObservable<T> Amb<T>(this IObservable<T> source, IObservable<T> second) { return Rx.Amb(source, second); }
		public static IObservable<T> AsObservable<T>(this IObservable<T> source) { return Rx.AsObservable(source); }
		public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, TimeSpan timeSpan) { return Rx.Buffer(source, timeSpan, Frame); }
		public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count) { return Rx.Buffer(source, count); }
		public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count, int skip) { return Rx.Buffer(source, count, skip); }
		public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) { return Rx.Delay(source, dueTime, Frame); }
		public static IObservable<T> Distinct<T>(this IObservable<T> source) { return Rx.Distinct(source); }
		public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) { return Rx.Do(source, onNext); }
		public static IObservable<T> Finally<T>(this IObservable<T> source, Action finallyAction) { return Rx.Finally(source, finallyAction); }
		// The first value, then completes; an empty source ends in InvalidOperationException.
		public static IObservable<T> First<T>(this IObservable<T> source) { return Rx.FirstAsync(source); }
		public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] seconds) { var all = new List<IObservable<T>> { first }; all.AddRange(seconds); return Rx.Merge(all); }
		public static IObservable<T> ObserveOn<T>(this IObservable<T> source, IScheduler scheduler) { return Rx.ObserveOn(source, Scheduler.ToRx(scheduler)); }
		public static IObservable<T> Retry<T>(this IObservable<T> source, int retryCount) { return Rx.Retry(source, retryCount); }
		public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) { return Rx.Select(source, selector); }
		public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector) { return Rx.SelectMany(source, selector); }
		public static IObservable<T> Skip<T>(this IObservable<T> source, int count) { return Rx.Skip(source, count); }
		public static IObservable<T> SkipUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) { return Rx.SkipUntil(source, other); }
		public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources) { return Rx.Switch(sources); }
		public static IObservable<T> Take<T>(this IObservable<T> source, int count) { return Rx.Take(source, count); }
		public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) { return Rx.TakeUntil(source, other); }
		public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.TakeWhile(source, predicate); }
		public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) { return Rx.Timeout(source, dueTime, Frame); }
		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.Where(source, predicate); }

		// One subscription to the source shared by all subscribers while any remain.
		public static IObservable<T> Share<T>(this IObservable<T> source) { return Rx.RefCount(Rx.Publish(source)); }

		public static IObservable<Timestamped<T>> Timestamp<T>(this IObservable<T> source) {
			return Rx.Select(Rx.Timestamp(source, Frame), t => new Timestamped<T>(t.Value, t.Timestamp));
		}

		// Each value with the one before it, from the second value on.
		public static IObservable<Pair<T>> Pairwise<T>(this IObservable<T> source) {
			return Rx.Create<Pair<T>>(observer => {
				var has = false;
				var previous = default(T);
				return source.Subscribe(new AnonymousObserver<T>(x => {
					if (has) observer.OnNext(new Pair<T>(previous, x));
					previous = x;
					has = true;
				}, observer.OnError, observer.OnCompleted));
			});
		}

		// Passes a value, then drops the values that come within dueTime of it (dueTime 0: until the next frame).
		public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime) {
			return Rx.Create<T>(observer => {
				var open = true;
				var timer = new System.Reactive.Disposables.SerialDisposable();
				var subscription = source.Subscribe(new AnonymousObserver<T>(x => {
					if (!open) return;
					open = false;
					observer.OnNext(x);
					timer.Disposable = FrameScheduler.Instance.Schedule(dueTime, () => open = true);
				}, observer.OnError, observer.OnCompleted));
				return new System.Reactive.Disposables.CompositeDisposable(subscription, timer);
			});
		}

		// Values are handed to the frame loop's thread and delivered in the dispatcher's next Update.
		public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) {
			return Rx.Defer(() => {
				MainThreadDispatcher.Ensure();
				return Rx.ObserveOn(source, Frame);
			});
		}
	}

	sealed class AnonymousObserver<T> : IObserver<T> {
		readonly Action<T> onNext;
		readonly Action<Exception> onError;
		readonly Action onCompleted;
		public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted) {
			this.onNext = onNext;
			this.onError = onError;
			this.onCompleted = onCompleted;
		}
		public void OnNext(T value) { onNext(value); }
		public void OnError(Exception error) { onError(error); }
		public void OnCompleted() { onCompleted(); }
	}

	// UniRx's Subscribe overloads (an error nobody handles is thrown, as in UniRx).
	public static class ObservableExtensions {
		public static IDisposable Subscribe<T>(this IObservable<T> source) {
			return System.ObservableExtensions.Subscribe(source);
		}
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) {
			return System.ObservableExtensions.Subscribe(source, onNext);
		}
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) {
			return System.ObservableExtensions.Subscribe(source, onNext, onError);
		}
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) {
			return System.ObservableExtensions.Subscribe(source, onNext, onError, onCompleted);
		}
	}
}
