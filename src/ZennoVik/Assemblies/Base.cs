/*
 * Runs a staged startup for a MonoBehaviour and lets objects in a transform hierarchy wait on one
 * another. Start calls BeforePrepare, Prepare and AfterPrepare, and after each one polls the
 * matching delegate list once per frame until every delegate returns true. It then runs the
 * Perform coroutine and announces each stage on UniRx subjects. A component can register types or
 * instance IDs it waits for. Perform or Ready reports climb the parent chain through Notify; when
 * an ancestor's lists for that method empty, it runs its one-shot callbacks and emits itself on
 * the Perform or Ready stream.
 */
using System;
using UniRx;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ZennoVik.Utilities;

namespace ZennoVik.Assemblies {
    public class Base : MonoBehaviour {
        // ----- Definitions ----- //
        public enum ObserverType {
            /// <summary>
            /// Keys of the BehaviorSubject map behind OnPrepareAsObservable, OnPerformAsObservable
            /// and OnReadyAsObservable.
            /// </summary>
            Prepare = 1, Perform, Ready,
        }

        /// <summary>
        /// Selects which pair of pending-target lists a registration or report touches; Perform and
        /// Ready each keep their own pair.
        /// </summary>
        public enum ObserveMethod {
            Perform = 1, Ready,
        }

        /// <summary>
        /// Notify tests these bits with &amp;. Type (1) strikes the reporter's exact runtime type,
        /// InstanceID (2) strikes its instance ID, and Both (3) strikes both.
        /// </summary>
        [System.Flags]
        public enum ObserveType {
            Type = 1 << 0, //  1
            InstanceID = 1 << 1, //  2
            Both = Type | InstanceID, // 3
        }


        // Delegate
        public delegate bool OnPrepareDelegate();
        /// <summary>
        /// Stage delegates return true when they are finished. Start calls a delegate that returns
        /// false again on the next frame, and does not move on until it returns true.
        /// </summary>
        public delegate bool OnBeforePrepareDelegate();
        public delegate bool OnAfterPrepareDelegate();
        /// <summary>
        /// Callbacks with no result, run once when every pending target of a method has reported.
        /// </summary>
        public delegate void DidObserveTriggerDelegate();

        // ----- Variables ----- //
        private bool _prepared;
        /// <summary>
        /// Set by DidPerform; Start checks it so that DidPerform is not run a second time after
        /// Perform.
        /// </summary>
        private bool _performed;
        private bool _readied;
        private ZennoVik.Utilities.Sequence _sequence;

        private Subject<Unit> _onBeforePrepareObserver = new Subject<Unit>();
        private Subject<Unit> _onAfterPrepareObserver = new Subject<Unit>();
        private Subject<Unit> _onBeforePerformObserver = new Subject<Unit>();
        private Subject<Unit> _onAfterPerformObserver = new Subject<Unit>();
        private Subject<Unit> _onDestroyObserver = new Subject<Unit>();

        /// <summary>
        /// GetObserver creates each subject on demand, seeded with null, so a subscriber sees
        /// nothing until the owner emits itself.
        /// </summary>
        private Dictionary<ObserverType, BehaviorSubject<Base>> _subjectMap = new Dictionary<ObserverType, BehaviorSubject<Base>>();

        /// <summary>
        /// Start polls these three lists in the order before-prepare, prepare, after-prepare, each
        /// right after its virtual hook runs, so a hook can append delegates to its own stage's
        /// list.
        /// </summary>
        private List<OnPrepareDelegate> _onPrepareDelegateList = new List<OnPrepareDelegate>();
        private List<OnBeforePrepareDelegate> _onBeforePrepareDelegateList = new List<OnBeforePrepareDelegate>();
        private List<OnAfterPrepareDelegate> _onAfterPrepareDelegateList = new List<OnAfterPrepareDelegate>();

        /// <summary>
        /// Pending targets per method. Entries are removed as reports arrive and may repeat, so a
        /// type added twice needs two reports.
        /// </summary>
        private Dictionary<ObserveMethod, List<System.Type>> _observeTargetListMapByType = new Dictionary<ObserveMethod, List<System.Type>>();
        private Dictionary<ObserveMethod, List<int>> _observeTargetListMapByInstanceId = new Dictionary<ObserveMethod, List<int>>();
        /// <summary>
        /// One-shot callbacks: DidPerform and DidReady run them, then replace the list with an
        /// empty one.
        /// </summary>
        private List<DidObserveTriggerDelegate> _didPerformDelegateList = new List<DidObserveTriggerDelegate>();
        private List<DidObserveTriggerDelegate> _didReadyDelegateList = new List<DidObserveTriggerDelegate>();


        // ----- Properties ----- //
        public bool prepared {
            get {
                return _prepared;
            } set {
                if (_prepared != value) {
                    _prepared = value;
                }
            }
        }

        public bool performed {
            get {
                return _performed;
            } set {
                if (_performed != value) {
                    _performed = value;
                }
            }
        }


        public bool readied {
            get {
                return _readied;
            } set {
                if (_readied != value) {
                    _readied = value;
                }
            }
        }


        public ZennoVik.Utilities.Sequence sequence {
            get {
                // Created on first access through AddComponentOnce and cached; the private setter
                // ignores its value.
                if (null == _sequence) {
                    _sequence = gameObject.AddComponentOnce<ZennoVik.Utilities.Sequence>();
                }
                return _sequence;
            }
            private set {}
        }


        public List<OnPrepareDelegate> onPrepareDelegateList {
            get {
                return _onPrepareDelegateList;
            } set {
                if (_onPrepareDelegateList != value) {
                    _onPrepareDelegateList = value;
                }
            }
        }

        public List<OnBeforePrepareDelegate> onBeforePrepareDelegateList {
            get {
                return _onBeforePrepareDelegateList;
            } set {
                if (_onBeforePrepareDelegateList != value) {
                    _onBeforePrepareDelegateList = value;
                }
            }
        }

        public List<OnAfterPrepareDelegate> onAfterPrepareDelegateList {
            get {
                return _onAfterPrepareDelegateList;
            } set {
                if (_onAfterPrepareDelegateList != value) {
                    _onAfterPrepareDelegateList = value;
                }
            }
        }


        public Dictionary<ObserveMethod, List<System.Type>> observeTargetListMapByType {
            get {
                return _observeTargetListMapByType;
            } set {
                if (_observeTargetListMapByType != value) {
                    _observeTargetListMapByType = value;
                }
            }
        }

        public Dictionary<ObserveMethod, List<int>> observeTargetListMapByInstanceId {
            get {
                return _observeTargetListMapByInstanceId;
            } set {
                if (_observeTargetListMapByInstanceId != value) {
                    _observeTargetListMapByInstanceId = value;
                }
            }
        }

        public List<DidObserveTriggerDelegate> didPerformDelegateList {
            get {
                return _didPerformDelegateList;
            } set {
                if (_didPerformDelegateList != value) {
                    _didPerformDelegateList = value;
                }
            }
        }

        public List<DidObserveTriggerDelegate> didReadyDelegateList {
            get {
                return _didReadyDelegateList;
            } set {
                if (_didReadyDelegateList != value) {
                    _didReadyDelegateList = value;
                }
            }
        }


        // ----- Methods ----- //
        public virtual void Awake() {
        }


        /// <summary>
        /// The maps are filled first so HasObserveTarget can index both methods. Each delegate loop
        /// yields one frame per false result, so a delegate that never returns true halts startup
        /// at that stage. Delegates must not add to the list being walked, because List enumeration
        /// throws when the list changes.
        /// </summary>
        public virtual IEnumerator Start() {
            InitializeObserveTarget();

            _onBeforePrepareObserver.OnNext(Unit.Default);
            BeforePrepare();
            foreach (OnBeforePrepareDelegate onBeforePrepareDelegate in onBeforePrepareDelegateList) {
                while (!onBeforePrepareDelegate()) {
                    yield return null;
                }
            }
            Prepare();
            foreach (OnPrepareDelegate onPrepareDelegate in onPrepareDelegateList) {
                while (!onPrepareDelegate()) {
                    yield return null;
                }
            }
            AfterPrepare();
            foreach (OnAfterPrepareDelegate onAfterPrepareDelegate in onAfterPrepareDelegateList) {
                while (!onAfterPrepareDelegate()) {
                    yield return null;
                }
            }
            _onAfterPrepareObserver.OnNext(Unit.Default);

            _onBeforePerformObserver.OnNext(Unit.Default);
            yield return StartCoroutine(Perform());
            // This runs after the whole Perform coroutine has finished. If Perform did not already
            // lead to DidPerform and nothing is registered for Perform, the component counts as
            // performed now. If targets are still pending, DidPerform runs later from Notify, when
            // the last target reports.
            if (!performed && !HasObserveTarget(ObserveMethod.Perform)) {
                DidPerform();
            }
            // This fires even while DidPerform is still waiting on observed targets.
            _onAfterPerformObserver.OnNext(Unit.Default);
        }


        public IObservable<Unit> OnBeforePrepareAsObservable() {
            // TakeUntilDestroy ends the stream when this component is destroyed; AsObservable
            // hides the Subject from callers.
            return _onBeforePrepareObserver.TakeUntilDestroy(this).AsObservable();
        }


        public IObservable<Unit> OnAfterPrepareAsObservable() {
            return _onAfterPrepareObserver.TakeUntilDestroy(this).AsObservable();
        }


        public IObservable<Unit> OnBeforePerformAsObservable() {
            return _onBeforePerformObserver.TakeUntilDestroy(this).AsObservable();
        }


        public IObservable<Unit> OnAfterPerformAsObservable() {
            return _onAfterPerformObserver.TakeUntilDestroy(this).AsObservable();
        }

        public IObservable<Unit> OnDestroyAsObservable() {
            // OnDestroy pushes one value and then completes this subject.
            return _onDestroyObserver.TakeUntilDestroy(this).AsObservable();
        }


        public virtual void BeforePrepare() {
        }

        public virtual void Prepare() {
        }

        public virtual void AfterPrepare() {
        }


        /// <summary>
        /// The default finishes at once. Overrides can spread work across frames and can register
        /// Perform targets so that completion waits on them.
        /// </summary>
        public virtual IEnumerator Perform() {
            yield break;
        }


        /// <summary>
        /// Marks this component readied and reports Ready, either to an explicit target or, when
        /// target is null, to the Base on the direct parent. observeType decides whether the
        /// receiver strikes this component's type, its instance ID, or both.
        /// </summary>
        public virtual void Ready(Base target = null, ObserveType observeType = ObserveType.Both) {
            readied = true;

            if (null == target) {
                NotifyToParent(this, ObserveMethod.Ready, observeType);
            } else {
                target.Notify(this, ObserveMethod.Ready, observeType);
            }
        }


        public IObservable<Base> OnPrepareAsObservable() {
            return OnSomethingAsObservable(ObserverType.Prepare);
        }

        public IObservable<Base> OnPerformAsObservable() {
            return OnSomethingAsObservable(ObserverType.Perform);
        }

        public IObservable<Base> OnReadyAsObservable() {
            return OnSomethingAsObservable(ObserverType.Ready);
        }


        private IObservable<Base> OnSomethingAsObservable(ObserverType observerType) {
            // The null filter hides the seed, so subscribers see only emitted components.
            // BehaviorSubject replays the latest value to late subscribers, so subscribing after
            // DidReady still yields this component once.
            return GetObserver(observerType).AsObservable().Where(x => (null != x));
        }


        private BehaviorSubject<Base> GetObserver(ObserverType observerType) {
            if (!_subjectMap.ContainsKey(observerType)) {
                _subjectMap[observerType] = new BehaviorSubject<Base>(null);
            }
            return _subjectMap[observerType];
        }

        public virtual void OnDestroy() {
            if (null != _onDestroyObserver) {
                _onDestroyObserver.OnNext(Unit.Default);
                _onDestroyObserver.OnCompleted();
            }
        }


        public virtual void OnValidate() {
        }


        /// <summary>
        /// The maps are filled first so HasObserveTarget can index them even before Start has run.
        /// Nothing is struck when no targets are pending, so targets must be registered before
        /// reports arrive. Matching uses the exact GetType(), so a subclass does not clear an entry
        /// for its base type. Example: after ObserveToReady&lt;Child&gt;() with no ID entries, a
        /// Child calling Ready() empties the Ready lists, so DidReady runs. The report is then
        /// passed to the parent in every case, so each Base ancestor sees it.
        /// </summary>
        protected virtual void Notify(Base instance, ObserveMethod observeMethod, ObserveType observeType) {
            InitializeObserveTarget();

            if (HasObserveTarget(observeMethod)) {
                var type = instance.GetType();
                if ((0 < (observeType & ObserveType.Type)) && observeTargetListMapByType[observeMethod].Contains(type)) {
                    // List.Remove drops a single occurrence per report.
                    observeTargetListMapByType[observeMethod].Remove(type);
                }

                int instanceID = instance.GetInstanceID();
                if ((0 < (observeType & ObserveType.InstanceID)) && observeTargetListMapByInstanceId[observeMethod].Contains(instanceID)) {
                    observeTargetListMapByInstanceId[observeMethod].Remove(instanceID);
                }

                // Triggers only when the lists become empty. Later reports find no targets and
                // skip this, and a report that matches nothing while entries remain triggers
                // nothing.
                if (!HasObserveTarget(observeMethod)) {
                    // Trigger
                    TriggerObserveMethod(observeMethod);
                }
            }

            NotifyToParent(instance, observeMethod, observeType);
        }


        /// <summary>
        /// These overloads register Perform targets by generic type, by Type, by component (stored
        /// as its instance ID) or by raw instance ID.
        /// </summary>
        protected virtual void ObserveToPerform<T>() where T : Base {
            ObserveTo<T>(ObserveMethod.Perform);
        }

        protected virtual void ObserveToPerform(params System.Type[] typeList) {
            ObserveTo(ObserveMethod.Perform, typeList);
        }

        protected virtual void ObserveToPerform(params Base[] instanceList) {
            ObserveTo(ObserveMethod.Perform, instanceList);
        }

        protected virtual void ObserveToPerform(params int[] instanceIdList) {
            ObserveTo(ObserveMethod.Perform, instanceIdList);
        }


        /// <summary>
        /// The same set of overloads, for the Ready method.
        /// </summary>
        protected virtual void ObserveToReady<T>() where T : Base {
            ObserveTo<T>(ObserveMethod.Ready);
        }

        protected virtual void ObserveToReady(params System.Type[] typeList) {
            ObserveTo(ObserveMethod.Ready, typeList);
        }

        protected virtual void ObserveToReady(params Base[] instanceList) {
            ObserveTo(ObserveMethod.Ready, instanceList);
        }

        protected virtual void ObserveToReady(params int[] instanceIdList) {
            ObserveTo(ObserveMethod.Ready, instanceIdList);
        }


        protected virtual void ObserveTo<T>(ObserveMethod observerMethod) where T : Base {
            ObserveTo(observerMethod, new[] { typeof(T) });
        }

        /// <summary>
        /// Appends each type without removing duplicates, and rebuilds the map if a caller set it
        /// to null. An empty array registers nothing.
        /// </summary>
        protected virtual void ObserveTo(ObserveMethod observerMethod, params System.Type[] typeList) {
            foreach (var type in typeList) {
                if (null == observeTargetListMapByType) {
                    observeTargetListMapByType = new Dictionary<ObserveMethod, List<System.Type>>();
                }
                if (!observeTargetListMapByType.ContainsKey(observerMethod)) {
                    observeTargetListMapByType[observerMethod] = new List<System.Type>();
                }
                observeTargetListMapByType[observerMethod].Add(type);
            }
        }


        protected virtual void ObserveTo(ObserveMethod observerMethod, params Base[] instanceList) {
            foreach (var instance in instanceList) {
                // Components are stored by GetInstanceID(), so only a report from that exact
                // object clears them.
                ObserveTo(observerMethod, new[] { instance.GetInstanceID() });
            }
        }

        /// <summary>
        /// Appends to the instance ID lists in the same way as the Type overload.
        /// </summary>
        protected virtual void ObserveTo(ObserveMethod observerMethod, params int[] instanceIdList) {
            foreach (var instanceId in instanceIdList) {
                if (null == observeTargetListMapByInstanceId) {
                    observeTargetListMapByInstanceId = new Dictionary<ObserveMethod, List<int>>();
                }
                if (!observeTargetListMapByInstanceId.ContainsKey(observerMethod)) {
                    observeTargetListMapByInstanceId[observerMethod] = new List<int>();
                }
                observeTargetListMapByInstanceId[observerMethod].Add(instanceId);
            }
        }


        // ----- private ----- //
        private void InitializeObserveTarget() {
            // Makes sure both maps, and their lists for Perform and Ready, exist and are non-null.
            // Calling it again keeps existing entries.
            if (null == observeTargetListMapByType) {
                observeTargetListMapByType = new Dictionary<ObserveMethod, List<System.Type>>();
            }

            if (null == observeTargetListMapByInstanceId) {
                observeTargetListMapByInstanceId = new Dictionary<ObserveMethod, List<int>>();
            }

            var observeMethodList = new[] { ObserveMethod.Perform, ObserveMethod.Ready };
            foreach (var observeMethod in observeMethodList) {
                if (!observeTargetListMapByType.ContainsKey(observeMethod) || null == observeTargetListMapByType[observeMethod]) {
                    observeTargetListMapByType[observeMethod] = new List<System.Type>();
                }

                if (!observeTargetListMapByInstanceId.ContainsKey(observeMethod) || null == observeTargetListMapByInstanceId[observeMethod]) {
                    observeTargetListMapByInstanceId[observeMethod] = new List<int>();
                }
            }
        }


        private bool HasObserveTarget(ObserveMethod observeMethod) {
            // True while either list for the method still holds an entry. It indexes directly, so
            // InitializeObserveTarget must have run first.
            return ((0 < observeTargetListMapByType[observeMethod].Count) || (0 < observeTargetListMapByInstanceId[observeMethod].Count));
        }


        private void NotifyToParent(Base instance, ObserveMethod observeMethod, ObserveType observerType = ObserveType.Both) {
            // Reports only to the Base component on the direct parent. That parent's Notify
            // forwards the report further up, and an object with no parent reports nowhere.
            if (null != transform.parent) {
                if (null != transform.parent.gameObject) {
                    if (transform.parent.gameObject.HasComponent<Base>()) {
                        transform.parent.gameObject.GetComponent<Base>().Notify(instance, observeMethod, observerType);
                    }
                }
            }
        }

        private void TriggerObserveMethod(ObserveMethod observeMethod) {
            switch (observeMethod) {
                case ObserveMethod.Perform:
                    DidPerform();
                    break;
                case ObserveMethod.Ready:
                    DidReady();
                    break;
            }
        }


        private void DidPerform() {
            // Runs the one-shot Perform callbacks, then swaps in a fresh list so they do not run
            // again.
            if (null != didPerformDelegateList && 0 < didPerformDelegateList.Count) {
                foreach (var delegateSelf in didPerformDelegateList) {
                    delegateSelf();
                }
                didPerformDelegateList = new List<DidObserveTriggerDelegate>();
            }

            performed = true;

            // Reports Perform upward so that ancestors observing this object or its type can count
            // it. It then emits this component to OnPerformAsObservable subscribers.
            NotifyToParent(this, ObserveMethod.Perform);
            GetObserver(ObserverType.Perform).OnNext(this);
        }


        private void DidReady() {
            // Runs and clears the one-shot Ready callbacks, then emits this component on the Ready
            // stream. Unlike DidPerform it sets no flag and reports nothing to the parent, so
            // upward Ready reports come only from Ready().
            if (null != didReadyDelegateList && 0 < didReadyDelegateList.Count) {
                foreach (var delegateSelf in didReadyDelegateList) {
                    delegateSelf();
                }
                didReadyDelegateList = new List<DidObserveTriggerDelegate>();
            }

            GetObserver(ObserverType.Ready).OnNext(this);
        }


        protected static T Singleton<T>() where T : Base {
            // Forwards to SingletonManager for type T.
            return Libraries.SingletonManager.Singleton<T>();
        }
    }
}
