// Stand-in for UniRx.Triggers (UniRx not available): hidden components that turn a GameObject's Update and
// OnDestroy into observables.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx.Triggers {
	public static class ObservableTriggerExtensions {
		// Unit in each Update of the component's GameObject (while active); completes when it is destroyed.
		public static IObservable<Unit> UpdateAsObservable(this Component component) {
			if (component == null || component.gameObject == null) return Rx.Empty<Unit>();
			var go = component.gameObject;
			var trigger = go.GetComponent<ObservableUpdateTrigger>();
			if (trigger == null) trigger = go.AddComponent<ObservableUpdateTrigger>();
			return trigger.UpdateAsObservable();
		}
	}

	sealed class ObservableUpdateTrigger : MonoBehaviour {
		[NonSerialized] Subject<Unit> update;

		internal IObservable<Unit> UpdateAsObservable() { return update ?? (update = new Subject<Unit>()); }

		void Update() { update?.OnNext(Unit.Default); }

		void OnDestroy() { update?.OnCompleted(); }
	}

	// Raises its observable and disposes what was added when the GameObject is destroyed. The engine sends no
	// OnDestroy to a component that never woke (its GameObject never active), so such a trigger is watched from
	// the dispatcher each frame until it wakes or its GameObject is gone.
	sealed class ObservableDestroyTrigger : MonoBehaviour {
		[NonSerialized] bool awakeCalled, calledDestroy, monitored;
		[NonSerialized] Subject<Unit> onDestroy;
		[NonSerialized] List<IDisposable> disposables;

		internal static ObservableDestroyTrigger Get(GameObject go) {
			var trigger = go.GetComponent<ObservableDestroyTrigger>();
			if (trigger == null) trigger = go.AddComponent<ObservableDestroyTrigger>();
			if (!trigger.awakeCalled && !trigger.monitored) {
				trigger.monitored = true;
				MainThreadDispatcher.StartUpdateCoroutine(Monitor(trigger, go));
			}
			return trigger;
		}

		// Unit once the GameObject is destroyed; at once for a null/destroyed one.
		internal static IObservable<Unit> OnDestroyAsObservable(GameObject go) {
			if (go == null) return Rx.Return(Unit.Default);
			var trigger = Get(go);
			if (trigger.calledDestroy) return Rx.Return(Unit.Default);
			return trigger.onDestroy ?? (trigger.onDestroy = new Subject<Unit>());
		}

		static IEnumerator Monitor(ObservableDestroyTrigger trigger, GameObject go) {
			while (true) {
				yield return null;
				if (trigger.awakeCalled || trigger.calledDestroy) yield break;
				if (go == null) { trigger.OnDestroy(); yield break; }
			}
		}

		internal void AddDisposableOnDestroy(IDisposable disposable) {
			if (calledDestroy) { disposable.Dispose(); return; }
			(disposables ?? (disposables = new List<IDisposable>())).Add(disposable);
		}

		void Awake() { awakeCalled = true; }

		void OnDestroy() {
			if (calledDestroy) return;
			calledDestroy = true;
			if (disposables != null) foreach (var d in disposables) d.Dispose();
			disposables = null;
			onDestroy?.OnNext(Unit.Default);
			onDestroy?.OnCompleted();
		}
	}
}
