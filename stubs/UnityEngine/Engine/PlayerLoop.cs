// Stand-in for the Unity player loop (engine not available): simulated frames, lifecycle messages, coroutine scheduling, Time.
// PlayerLoop is a stand-in-only API used by the host and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class PlayerLoop {
		public static float frameStep = 1f / 30f;
		public static bool quitRequested { get; internal set; }
		// other parts of the stand-in (SceneManagement, UniRx) may hook these
		internal static event Action resetting;
		public static event Action beforeUpdate;
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		internal static bool objectsDirty;
		static bool quitSent;
		internal static int phase; // 0 idle, 1 in frame

		internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }
		internal static void QueueDestroy(Object obj, float t) {
			if (destroyQueue.Any(d => ReferenceEquals(d.obj, obj)) && t > 0) return;
			destroyQueue.Add((obj, Time.time + t));
		}

		public static void RunFrame() {
			phase = 1;
			Time.BeginFrame(frameStep);
			Input.BeginFrame();
			Canvas.UpdateRootCanvases();
			beforeUpdate?.Invoke();
			RunStarts();
			// FixedUpdate is sent exactly once per frame here, whatever fixedDeltaTime is, unlike
			// Unity, which runs it zero or more times per frame to keep a fixed step.
			Each("FixedUpdate");
			Each("Update");
			RunStarts();
			StepCoroutines(false);
			Each("LateUpdate");
			StepCoroutines(true);
			RunDestroys();
			Compact();
			phase = 0;
			if (quitRequested && !quitSent) { quitSent = true; SendToAll("OnApplicationQuit"); }
		}

		public static void Run(float seconds) {
			float end = Time.unscaledTime + seconds - frameStep * 0.01f;
			do RunFrame(); while (Time.unscaledTime < end);
		}

		public static bool RunUntil(Func<bool> done, float maxSeconds) {
			float end = Time.unscaledTime + maxSeconds;
			while (!done()) {
				if (Time.unscaledTime >= end) return false;
				RunFrame();
			}
			return true;
		}

		public static void Reset() {
			foreach (var go in GameObject.all.ToArray()) if (!go.destroyed && go.transform.parentRaw == null) go.DestroyNow();
			GameObject.all.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			resetting?.Invoke();
			Resources.ClearCache();
			PlayerPrefs.Reload();
			Application.openedURLs.Clear();
			GameObject.currentSceneHandle = 0;
			Time.Reset();
			Input.Reset();
			quitRequested = quitSent = false;
		}

		static void RunStarts() {
			for (bool again = true; again;) {
				again = false;
				foreach (var b in behaviours.ToArray()) {
					if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
					b.started = true;
					again = true;
					if (Messages.Send(b, "Start") is IEnumerator e && b && b.gameObject.activeInHierarchy) b.StartCoroutine(e);
				}
			}
		}

		static void Each(string message) {
			foreach (var b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.isActiveAndEnabled && Messages.Has(b, message)) Messages.Send(b, message);
		}

		static void StepCoroutines(bool endOfFrame) {
			foreach (var c in coroutines.ToArray()) {
				if (c.done) continue;
				if (endOfFrame != c.waitEndOfFrame) continue;
				c.Step();
			}
		}

		static void RunDestroys() {
			for (int i = 0; i < destroyQueue.Count; i++) {
				var (obj, t) = destroyQueue[i];
				if (t > Time.time && !obj.destroyed) continue;
				destroyQueue.RemoveAt(i--);
				if (!obj.destroyed) obj.DestroyNow();
			}
		}

		static void Compact() {
			coroutines.RemoveAll(c => c.done);
			if (!objectsDirty) return;
			objectsDirty = false;
			behaviours.RemoveAll(b => b.destroyed);
			GameObject.all.RemoveAll(g => g.destroyed);
		}

		// Sends OnApplicationPause(bool) / OnApplicationQuit to every live MonoBehaviour (host use).
		public static void SendToAll(string message, object arg = null) {
			foreach (var b in behaviours.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy) Messages.Send(b, message, arg, arg != null);
		}
	}

	public class YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction {
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < until;
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// WaitForFixedUpdate has no case in Coroutine, so a coroutine yielding it resumes on the next
	/// frame as after null, unlike Unity, which resumes it after the next fixed step.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitUntil : CustomYieldInstruction {
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => !predicate();
	}
	public sealed class WaitWhile : CustomYieldInstruction {
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => predicate();
	}

	public class AsyncOperation : YieldInstruction {
		internal Func<bool> doneWhen;
		bool finished;
		public bool isDone { get { if (!finished && (doneWhen == null || doneWhen())) { finished = true; completed?.Invoke(this); } return finished; } }
		/// <summary>
		/// progress is only ever 0 or 1 in this stub, unlike Unity, which reports values in between
		/// while an operation runs.
		/// </summary>
		public float progress => isDone ? 1f : 0f;
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
		public event Action<AsyncOperation> completed;
	}

	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, waitEndOfFrame;
		object waiting;
		int resumeFrame;
		float resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; root = routine; stack.Push(routine); }

		internal void Stop() { done = true; stack.Clear(); owner?.coroutines.Remove(this); }

		bool Waiting() {
			if (Time.frameCount < resumeFrame) return true;
			switch (waiting) {
				case WaitForSeconds _: return Time.time < resumeTime;
				case Coroutine c: return !c.done;
				case AsyncOperation op: return !op.isDone;
				default: return false;
			}
		}

		internal void Step() {
			if (done) return;
			if (owner != null && (owner.destroyed || !owner.gameObject.activeInHierarchy)) { Stop(); return; }
			if (waitEndOfFrame) waitEndOfFrame = false;
			else if (Waiting()) return;
			waiting = null;
			while (true) {
				var top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, owner); Stop(); return; }
				if (done) return; // stopped from inside
				if (!moved) {
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				waiting = y;
				resumeFrame = Time.frameCount + 1;
				switch (y) {
					case WaitForSeconds w: resumeTime = Time.time + w.seconds; resumeFrame = Time.frameCount + 1; break;
					case WaitForEndOfFrame _: waitEndOfFrame = true; resumeFrame = 0; break;
					case Coroutine c when c.done: continue;
					case AsyncOperation op when op.isDone: continue;
				}
				return;
			}
		}
	}

	public static class Time {
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		static float levelLoadTime;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// smoothDeltaTime and fixedTime just repeat deltaTime and time here, unlike Unity, which
		/// smooths the former and holds the latter at the last fixed step.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime => time;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float maximumDeltaTime { get; set; } = 0.333f;
		// simulated: advances with the frames, not the wall clock
		public static float realtimeSinceStartup => unscaledTime;
		public static float timeSinceLevelLoad => time - levelLoadTime;
		internal static void LevelLoaded() { levelLoadTime = time; }
		internal static void BeginFrame(float step) {
			frameCount++;
			unscaledDeltaTime = step;
			unscaledTime += step;
			// maximumDeltaTime is never applied, unlike Unity, which caps deltaTime at it; with
			// frameStep 1/30 and timeScale 2, deltaTime here is 1/15.
			deltaTime = step * timeScale;
			time += deltaTime;
		}
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = levelLoadTime = 0; frameCount = 0; timeScale = 1; }
	}
}
