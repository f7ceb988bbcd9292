// Stand-in for UniRx's schedulers and main-thread dispatcher (UniRx not available). Scheduler.MainThread runs work
// on the engine's frame loop on SIMULATED time (UnityEngine.Time.time): a hidden MonoBehaviour's Update runs what
// is due, so Interval/Timer/Delay/Timeout/ThrottleFirst/Buffer count frames' time, not the wall clock.
// Scheduler.ThreadPool is System.Reactive's thread-pool scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Threading;
using UnityEngine;
using RxScheduler = System.Reactive.Concurrency.IScheduler;

namespace UniRx {
	public interface IScheduler {
		DateTimeOffset Now { get; }
		IDisposable Schedule(Action action);
		IDisposable Schedule(TimeSpan dueTime, Action action);
	}

	public static class Scheduler {
		public static readonly IScheduler ThreadPool = new PoolScheduler();
		public static readonly IScheduler MainThread = FrameScheduler.Instance;

		// The System.Reactive scheduler behind a UniRx one.
		internal static RxScheduler ToRx(IScheduler scheduler) {
			return scheduler as RxScheduler ?? throw new NotSupportedException("scheduler " + scheduler.GetType());
		}

		sealed class PoolScheduler : IScheduler, RxScheduler {
			static readonly RxScheduler pool = ThreadPoolScheduler.Instance;
			public DateTimeOffset Now { get { return pool.Now; } }
			public IDisposable Schedule(Action action) { return pool.Schedule(action); }
			public IDisposable Schedule(TimeSpan dueTime, Action action) { return pool.Schedule(dueTime, action); }
			public IDisposable Schedule<TState>(TState state, Func<RxScheduler, TState, IDisposable> action) { return pool.Schedule(state, action); }
			public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<RxScheduler, TState, IDisposable> action) { return pool.Schedule(state, dueTime, action); }
			public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<RxScheduler, TState, IDisposable> action) { return pool.Schedule(state, dueTime, action); }
		}
	}

	// Work queue run by MainThreadDispatcher.Update once per frame: an item runs in the first frame whose
	// Time.time has reached its due time (work queued with no delay runs in the dispatcher's next Update).
	// Work may be queued from any thread; it always runs on the frame loop's thread.
	sealed class FrameScheduler : IScheduler, RxScheduler, ISchedulerPeriodic, IStopwatchProvider, IServiceProvider {
		internal static readonly FrameScheduler Instance = new FrameScheduler();
		const float Epsilon = 1e-4f;
		static readonly DateTimeOffset origin = DateTimeOffset.UtcNow;

		sealed class Item : IDisposable {
			internal float due;
			internal float period = -1f; // >= 0: repeats
			internal Action run;
			internal volatile bool cancelled;
			internal IDisposable inner;
			public void Dispose() {
				cancelled = true;
				Interlocked.Exchange(ref inner, null)?.Dispose();
			}
		}

		readonly object sync = new object();
		List<Item> items = new List<Item>();

		public DateTimeOffset Now { get { return origin + Seconds(Time.time); } }

		// Frame time is a float sum of frame steps: durations are rounded to the millisecond so that e.g. 12 frames
		// of 1/30 s make exactly 0.4 s.
		static TimeSpan Seconds(double seconds) { return TimeSpan.FromMilliseconds(Math.Round(seconds * 1000.0)); }

		Item Enqueue(TimeSpan dueTime, float period, Action<Item> run) {
			var item = new Item { due = Time.time + (float)Math.Max(dueTime.TotalSeconds, 0), period = period };
			item.run = () => run(item);
			lock (sync) items.Add(item);
			MainThreadDispatcher.Ensure();
			return item;
		}

		// Called by the dispatcher each frame: runs what is due, in due order; work queued meanwhile waits for the next frame.
		internal void RunDue() {
			List<Item> due;
			float now = Time.time + Epsilon;
			lock (sync) {
				items.RemoveAll(i => i.cancelled);
				due = items.FindAll(i => i.due <= now);
				if (due.Count == 0) return;
				items.RemoveAll(i => i.due <= now);
			}
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (var item in due) {
				if (item.cancelled) continue;
				try { item.run(); }
				catch (Exception e) { Debug.LogException(e); }
				if (item.period >= 0f && !item.cancelled) {
					item.due += item.period;
					lock (sync) items.Add(item);
				}
			}
		}

		internal void Clear() {
			lock (sync) items = new List<Item>();
		}

		public IDisposable Schedule(Action action) { return Schedule(TimeSpan.Zero, action); }
		public IDisposable Schedule(TimeSpan dueTime, Action action) { return Enqueue(dueTime, -1f, _ => action()); }

		public IDisposable Schedule<TState>(TState state, Func<RxScheduler, TState, IDisposable> action) {
			return Schedule(state, TimeSpan.Zero, action);
		}

		public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<RxScheduler, TState, IDisposable> action) {
			return Enqueue(dueTime, -1f, item => {
				var inner = action(this, state);
				if (item.cancelled) inner?.Dispose();
				else item.inner = inner;
			});
		}

		public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<RxScheduler, TState, IDisposable> action) {
			return Schedule(state, dueTime - Now, action);
		}

		public IDisposable SchedulePeriodic<TState>(TState state, TimeSpan period, Func<TState, TState> action) {
			return Enqueue(period, (float)Math.Max(period.TotalSeconds, 0), _ => state = action(state));
		}

		public IStopwatch StartStopwatch() { return new Stopwatch(); }

		public object GetService(Type serviceType) {
			return serviceType == typeof(ISchedulerPeriodic) || serviceType == typeof(IStopwatchProvider) ? this : null;
		}

		sealed class Stopwatch : IStopwatch {
			readonly float start = Time.time;
			public TimeSpan Elapsed { get { return Seconds(Time.time - start); } }
		}
	}

	// The hidden GameObject (HideAndDontSave, kept across scene loads) whose Update drives Scheduler.MainThread and
	// which runs UniRx's coroutines (FromCoroutine, EveryUpdate, StartAsCoroutine, ...). Made on first need;
	// PlayerLoop.Reset destroys it, which drops all queued work.
	sealed class MainThreadDispatcher : MonoBehaviour {
		static MainThreadDispatcher instance;
		static int frameThreadId = -1;
		static volatile bool pending;

		static MainThreadDispatcher() {
			PlayerLoop.beforeUpdate += () => {
				frameThreadId = Environment.CurrentManagedThreadId;
				if (pending) Ensure();
			};
		}

		// True on the thread that runs the frames (or while that is not known yet).
		internal static bool OnFrameThread {
			get { return frameThreadId == -1 || frameThreadId == Environment.CurrentManagedThreadId; }
		}

		// Makes the dispatcher now when on the frame thread, else at the start of the next frame.
		internal static void Ensure() {
			if (!OnFrameThread) {
				pending = true;
				return;
			}
			pending = false;
			if (instance != null) return;
			var go = new GameObject("UniRx.MainThreadDispatcher") { hideFlags = HideFlags.HideAndDontSave };
			DontDestroyOnLoad(go);
			instance = go.AddComponent<MainThreadDispatcher>();
		}

		internal static MainThreadDispatcher Instance {
			get { Ensure(); return instance; }
		}

		// Starts the coroutine on the dispatcher (on the frame thread: now; from other threads: next frame, returning null).
		internal static Coroutine StartUpdateCoroutine(IEnumerator routine) {
			if (OnFrameThread) return Instance.StartCoroutine(routine);
			FrameScheduler.Instance.Schedule(() => Instance.StartCoroutine(routine));
			return null;
		}

		void Update() {
			frameThreadId = Environment.CurrentManagedThreadId;
			FrameScheduler.Instance.RunDue();
		}

		void OnDestroy() {
			if (!ReferenceEquals(instance, this)) return;
			instance = null;
			frameThreadId = -1; // PlayerLoop.Reset: the next test may run frames on another thread
			FrameScheduler.Instance.Clear();
		}
	}
}
