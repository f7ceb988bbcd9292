/*
 * Tracks a three-component integer selection index over a list of Rect targets, moves it by single
 * steps, absolute jumps or offsets, and publishes changes through UniRx streams. Every move goes
 * through ApplyProjection. A move is dropped when its axis is Unknown or a prevent predicate for
 * that axis returns true. Otherwise a matching per-axis projection wins over a matching pair
 * projection, which wins over the plain target index. The result is stored through
 * currentSelectionIndex, whose setter ignores changes within the same integer cell. AddTarget and
 * RemoveTarget recompute the step range, which only widens from its zero start.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using UniRx;
using ZennoVik.Assemblies.Core;
using Rect = ZennoVik.Assemblies.Core.Rect;

namespace ZennoVik.Assemblies.Components {

	/// <summary>
	/// Single-step moves are bounded by the range fields, while MoveTo, MoveBy, MovePrevious and
	/// MoveNext are not range-checked here.
	/// </summary>
	public class RectSelector : MonoBehaviour {
		/// <summary>
		/// Numbering starts at 1, so default(MoveAxis), which is 0, matches no member. Previous and
		/// Next have no coordinate counterpart and are used only by MovePrevious and MoveNext.
		/// </summary>
		public enum MoveAxis {
			Left = 0x01, Right,
			Up, Down,
			Near, Far,
			Previous, Next,
			Unknown,
		}

		/// <summary>
		/// Translates the axis reported by Pair.GetChangedCoordinateAxis into a MoveAxis for MoveTo
		/// and MoveBy. Unknown maps to Unknown, which ApplyProjection treats as "keep the previous
		/// index".
		/// </summary>
		private static readonly Dictionary<CoordinateAxis, MoveAxis> COORDINATE_AXIS_TO_MOVE_AXIS_MAP = new Dictionary<CoordinateAxis, MoveAxis>() {
			{ CoordinateAxis.NegativeX, MoveAxis.Left }, { CoordinateAxis.PositiveX, MoveAxis.Right },
			{ CoordinateAxis.NegativeY, MoveAxis.Up }, { CoordinateAxis.PositiveY, MoveAxis.Down },
			{ CoordinateAxis.NegativeZ, MoveAxis.Near }, { CoordinateAxis.PositiveZ, MoveAxis.Far },
			{ CoordinateAxis.Unknown, MoveAxis.Unknown },
		};

		// Sealed field
		[SerializeField]
		private UniRx.Vector3ReactiveProperty _rpCurrentSelectionIndex = new UniRx.Vector3ReactiveProperty();

		/// <summary>
		/// Fed only by SelectCurrent. It is not replaced by Clear, so OnSelectAsObservable
		/// subscriptions survive a Clear.
		/// </summary>
		private Subject<Vector3> _onSelectPublisher = new Subject<Vector3>();

		/// <summary>
		/// Both bounds start at zero and DeterminateSelectionRange only widens them, so the origin
		/// stays inside the range. For example, targets at x 2..5 give a minimum x of Mathf.Min(0,
		/// 2) = 0.
		/// </summary>
		private Vector3 _selectionRangeMinimum = Vector3.zero;
		private Vector3 _selectionRangeMaximum = Vector3.zero;

		/// <summary>
		/// CleanTarget and Clear replace this list with a new instance. A reference taken earlier
		/// from cachedTargetList stops reflecting later additions.
		/// </summary>
		[SerializeField]
		private List<Rect> _cachedTargetList = new List<Rect>();

		/// <summary>
		/// Starts true. Nothing in this class reads it before moving or selecting, so callers must
		/// check eventReceivable themselves.
		/// </summary>
		[SerializeField]
		private BoolReactiveProperty _rpEventReceivable = new BoolReactiveProperty(true);

		// <MoveAxis, <Key, predicate>>
		private Dictionary<MoveAxis, Dictionary<string, Predicate<Vector3>>> _preventDelegateMap = new Dictionary<MoveAxis, Dictionary<string, Predicate<Vector3>>>();

		// <Key, predicate, convert>
		private Dictionary<string, Tuple<Predicate<Pair<Vector3>>, Func<Pair<Vector3>, Vector3>>> _projectionByPairDelegateMap = new Dictionary<string, Tuple<Predicate<Pair<Vector3>>, Func<Pair<Vector3>, Vector3>>>();

		// <MoveAxis, <Key, predicate, convert>>
		private Dictionary<MoveAxis, Dictionary<string, Tuple<Predicate<Pair<Vector3>>, Func<Pair<Vector3>, Vector3>>>> _projectionByMoveAxisDelegateMap = new Dictionary<MoveAxis, Dictionary<string, Tuple<Predicate<Pair<Vector3>>, Func<Pair<Vector3>, Vector3>>>>();

		// Property
		public Vector3 currentSelectionIndex { get { return _rpCurrentSelectionIndex.Value; } set { if ((int)_rpCurrentSelectionIndex.Value.x != (int)value.x || (int)_rpCurrentSelectionIndex.Value.y != (int)value.y || (int)_rpCurrentSelectionIndex.Value.z != (int)value.z) { _rpCurrentSelectionIndex.Value = value; } } }

		/// <summary>
		/// A caller can narrow the range through this setter. Later recomputation keeps the
		/// narrower values only where targets do not extend beyond them.
		/// </summary>
		public Vector3 selectionRangeMinimum { get { return _selectionRangeMinimum; } set { if (_selectionRangeMinimum != value) { _selectionRangeMinimum = value; } } }

		public Vector3 selectionRangeMaximum { get { return _selectionRangeMaximum; } set { if (_selectionRangeMaximum != value) { _selectionRangeMaximum = value; } } }

		/// <summary>
		/// Assigning a list shares that instance and does not recompute the range; call
		/// DeterminateSelectionRange afterwards.
		/// </summary>
		public List<Rect> cachedTargetList { get { return _cachedTargetList; } set { if (_cachedTargetList != value) { _cachedTargetList = value; } } }

		public bool eventReceivable { get { return _rpEventReceivable.Value; } }

		// Method
		public void FreezeEventReceivable() {
			// ReactiveProperty notifies only on an actual value change, so freezing twice emits
			// once.
			_rpEventReceivable.Value = false;
		}

		public void MeltEventReceivable() {
			_rpEventReceivable.Value = true;
		}

		/// <summary>
		/// UniRx ReactiveProperty pushes its current value on subscription, so subscribers get the
		/// present state first and then every change.
		/// </summary>
		public IObservable<bool> OnChangeEventReceivableAsObservable() {
			return _rpEventReceivable.AsObservable();
		}

		public IObservable<Unit> OnFreezeEventReceivableAsObservable() {
			// Because of the immediate replay, subscribing while frozen yields a Unit at once.
			return _rpEventReceivable.Where(x => {
				return ! x;
			}).Select(_ => {
				return Unit.Default;
			}).AsObservable();
		}

		public IObservable<Unit> OnMeltEventReceivableAsObservable() {
			// Likewise, subscribing while receivable (the initial state) yields a Unit at once.
			return _rpEventReceivable.Where(x => {
				return x;
			}).Select(_ => {
				return Unit.Default;
			}).AsObservable();
		}

		/// <summary>
		/// Pairwise needs two values. The current value is replayed on subscription, so the first
		/// pair arrives on the first stored change. Moving from (1.2,0,0) to (1.7,0,0) stores
		/// nothing and emits nothing, because the setter compares truncated components. Clear swaps
		/// the property, and streams obtained before that stay on the old one.
		/// </summary>
		public IObservable<Pair<Vector3>> OnCurrentSelectionChangedAsObservable() {
			return _rpCurrentSelectionIndex.Pairwise().AsObservable();
		}

		/// <summary>
		/// Emits whatever index is current when SelectCurrent runs, even when no target sits at
		/// that index.
		/// </summary>
		public IObservable<Vector3> OnSelectAsObservable() {
			return _onSelectPublisher.AsObservable();
		}

		/// <summary>
		/// ExistsPreventDelegate also creates the inner dictionary for the axis, and the indexing
		/// below relies on that. When an instance is given, the entry is removed by key when that
		/// instance is destroyed.
		/// </summary>
		public void AddPreventDelegate(MoveAxis moveAxis, string key, Predicate<Vector3> predicate, Base instance = null, bool overwrite = false) {
			if (ExistsPreventDelegate(moveAxis, key) && ! overwrite) {
				return;
			}

			_preventDelegateMap[moveAxis][key] = predicate;

			if (null != instance) {
				instance.OnDestroyAsObservable().Subscribe(_ => {
					RemovePreventDelegate(moveAxis, key);
				});
			}
		}

		public void RemovePreventDelegate(MoveAxis moveAxis, string key) {
			if (! ExistsPreventDelegate(moveAxis, key)) {
				return;
			}

			_preventDelegateMap[moveAxis].Remove(key);
		}

		/// <summary>
		/// Has a side effect: it recreates the outer map if null and inserts an empty inner map for
		/// an unseen axis. CanMove then finds the axis but iterates nothing, so it still returns
		/// true.
		/// </summary>
		public bool ExistsPreventDelegate(MoveAxis moveAxis, string key) {
			if (null == _preventDelegateMap) {
				_preventDelegateMap = new Dictionary<MoveAxis, Dictionary<string, Predicate<Vector3>>>();
			}

			if (! _preventDelegateMap.ContainsKey(moveAxis)) {
				_preventDelegateMap[moveAxis] = new Dictionary<string, Predicate<Vector3>>();
			}

			return _preventDelegateMap[moveAxis].ContainsKey(key);
		}

		/// <summary>
		/// Pair projections are consulted for every move whose axis is not Unknown and not blocked.
		/// A per-axis projection that matches takes precedence over them.
		/// </summary>
		public void AddProjectionDelegate(string key, Predicate<Pair<Vector3>> predicate, Func<Pair<Vector3>, Vector3> projection, Base instance = null, bool overwrite = false) {
			if (! overwrite && ExistsProjectionByPairDelegate(key)) {
				return;
			}

			_projectionByPairDelegateMap[key] = new Tuple<Predicate<Pair<Vector3>>, Func<Pair<Vector3>, Vector3>>(predicate, projection);

			if (null != instance) {
				instance.OnDestroyAsObservable().Subscribe(_ => {
					RemoveProjectionDelegate(key);
				});
			}
		}

		/// <summary>
		/// Per-axis projections run only for moves classified under this axis and outrank pair
		/// projections in ApplyProjection.
		/// </summary>
		public void AddProjectionDelegate(MoveAxis moveAxis, string key, Predicate<Pair<Vector3>> predicate, Func<Pair<Vector3>, Vector3> projection, Base instance = null, bool overwrite = false) {
			if (ExistsProjectionByMoveAxisDelegate(moveAxis, key) && ! overwrite) {
				return;
			}

			_projectionByMoveAxisDelegateMap[moveAxis][key] = new Tuple<Predicate<Pair<Vector3>>, Func<Pair<Vector3>, Vector3>>(predicate, projection);

			if (null != instance) {
				instance.OnDestroyAsObservable().Subscribe(_ => {
					RemoveProjectionDelegate(moveAxis, key);
				});
			}
		}

		/// <summary>
		/// Missing keys are a no-op, so destroy-driven removal after a manual removal does nothing.
		/// </summary>
		public void RemoveProjectionDelegate(string key) {
			if (! ExistsProjectionByPairDelegate(key)) {
				return;
			}

			_projectionByPairDelegateMap.Remove(key);
		}

		public void RemoveProjectionDelegate(MoveAxis moveAxis, string key) {
			if (! ExistsProjectionByMoveAxisDelegate(moveAxis, key)) {
				return;
			}

			_projectionByMoveAxisDelegateMap[moveAxis].Remove(key);
		}

		/// <summary>
		/// Lazily recreates the map, for instance when it was never initialised.
		/// </summary>
		public bool ExistsProjectionByPairDelegate(string key) {
			if (null == _projectionByPairDelegateMap) {
				_projectionByPairDelegateMap = new Dictionary<string, Tuple<Predicate<Pair<Vector3>>, Func<Pair<Vector3>, Vector3>>>();
			}

			return _projectionByPairDelegateMap.ContainsKey(key);
		}

		public bool ExistsProjectionByMoveAxisDelegate(MoveAxis moveAxis, string key) {
			if (null == _projectionByMoveAxisDelegateMap) {
				_projectionByMoveAxisDelegateMap = new Dictionary<MoveAxis, Dictionary<string, Tuple<Predicate<Pair<Vector3>>, Func<Pair<Vector3>, Vector3>>>>();
			}

			if (! _projectionByMoveAxisDelegateMap.ContainsKey(moveAxis)) {
				_projectionByMoveAxisDelegateMap[moveAxis] = new Dictionary<string, Tuple<Predicate<Pair<Vector3>>, Func<Pair<Vector3>, Vector3>>>();
			}

			return _projectionByMoveAxisDelegateMap[moveAxis].ContainsKey(key);
		}

		/// <summary>
		/// Matches on truncated components. It returns the first matching target in list order, or
		/// null when no target occupies the current cell.
		/// </summary>
		public Rect GetCurrentSelection() {
			return cachedTargetList.Find(x => {
				return (int)x.selectionIndex.x == (int)currentSelectionIndex.x && (int)x.selectionIndex.y == (int)currentSelectionIndex.y && (int)x.selectionIndex.z == (int)currentSelectionIndex.z;
			});
		}

		/// <summary>
		/// Several targets may share one cell. This returns all of them, or an empty list.
		/// </summary>
		public List<Rect> GetCurrentSelections() {
			return cachedTargetList.FindAll(x => {
				return (int)x.selectionIndex.x == (int)currentSelectionIndex.x && (int)x.selectionIndex.y == (int)currentSelectionIndex.y && (int)x.selectionIndex.z == (int)currentSelectionIndex.z;
			});
		}

		/// <summary>
		/// Forces a notification even for an unchanged value, so Pairwise subscribers see (same,
		/// same). It bypasses range checks, prevent predicates and projections.
		/// </summary>
		public void Focus(Vector3 selectionIndex) {
			_rpCurrentSelectionIndex.SetValueAndForceNotify(selectionIndex);
		}

		public void FocusInitial() {
			FocusInitial(Vector3.zero);
		}

		/// <summary>
		/// Acts only when the given index already equals the current one in integer terms,
		/// re-emitting it. With current (0,0,0), FocusInitial() emits ((0,0,0),(0,0,0)); with
		/// current (2,0,0), it does nothing.
		/// </summary>
		public void FocusInitial(Vector3 selectionIndex) {
			if ((int)selectionIndex.x == (int)currentSelectionIndex.x && (int)selectionIndex.y == (int)currentSelectionIndex.y && (int)selectionIndex.z == (int)currentSelectionIndex.z) {
				Focus(selectionIndex);
			}
		}

		/// <summary>
		/// Does not consult eventReceivable or check that a target exists at the index.
		/// </summary>
		public void SelectCurrent() {
			_onSelectPublisher.OnNext(currentSelectionIndex);
		}

		/// <summary>
		/// Compares truncated values. With minimum x 0: at x 0 the move is refused; at x 3 the
		/// candidate (2,y,z) goes to ApplyProjection, which may replace or reject it.
		/// </summary>
		public void MoveLeft() {
			if ((int)currentSelectionIndex.x <= (int)selectionRangeMinimum.x) {
				return;
			}

			currentSelectionIndex = ApplyProjection(MoveAxis.Left, currentSelectionIndex, new Vector3(currentSelectionIndex.x - 1, currentSelectionIndex.y, currentSelectionIndex.z));
		}

		/// <summary>
		/// Mirrors MoveLeft against the maximum. The other single-step moves follow the same
		/// pattern on y and z.
		/// </summary>
		public void MoveRight() {
			if ((int)currentSelectionIndex.x >= (int)selectionRangeMaximum.x) {
				return;
			}

			currentSelectionIndex = ApplyProjection(MoveAxis.Right, currentSelectionIndex, new Vector3(currentSelectionIndex.x + 1, currentSelectionIndex.y, currentSelectionIndex.z));
		}

		public void MoveUp() {
			if ((int)currentSelectionIndex.y <= (int)selectionRangeMinimum.y) {
				return;
			}

			currentSelectionIndex = ApplyProjection(MoveAxis.Up, currentSelectionIndex, new Vector3(currentSelectionIndex.x, currentSelectionIndex.y - 1, currentSelectionIndex.z));
		}

		public void MoveDown() {
			if ((int)currentSelectionIndex.y >= (int)selectionRangeMaximum.y) {
				return;
			}

			currentSelectionIndex = ApplyProjection(MoveAxis.Down, currentSelectionIndex, new Vector3(currentSelectionIndex.x, currentSelectionIndex.y + 1, currentSelectionIndex.z));
		}

		public void MoveNear() {
			if ((int)currentSelectionIndex.z <= (int)selectionRangeMinimum.z) {
				return;
			}

			currentSelectionIndex = ApplyProjection(MoveAxis.Near, currentSelectionIndex, new Vector3(currentSelectionIndex.x, currentSelectionIndex.y, currentSelectionIndex.z - 1));
		}

		public void MoveFar() {
			if ((int)currentSelectionIndex.z >= (int)selectionRangeMaximum.z) {
				return;
			}

			currentSelectionIndex = ApplyProjection(MoveAxis.Far, currentSelectionIndex, new Vector3(currentSelectionIndex.x, currentSelectionIndex.y, currentSelectionIndex.z + 1));
		}

		/// <summary>
		/// Before and after are identical, so the index changes only if a projection registered for
		/// Previous, or a pair projection, matches and returns a new index.
		/// </summary>
		public void MovePrevious() {
			currentSelectionIndex = ApplyProjection(MoveAxis.Previous, currentSelectionIndex, currentSelectionIndex);
		}

		public void MoveNext() {
			currentSelectionIndex = ApplyProjection(MoveAxis.Next, currentSelectionIndex, currentSelectionIndex);
		}

		/// <summary>
		/// The axis comes from comparing current and target. No range check is applied, so the
		/// selection can land outside the computed range.
		/// </summary>
		public void MoveTo(Vector3 index) {
			var pair = new Pair<Vector3>(currentSelectionIndex, index);
			var moveAxis = COORDINATE_AXIS_TO_MOVE_AXIS_MAP[pair.GetChangedCoordinateAxis(true)];

			currentSelectionIndex = ApplyProjection(moveAxis, pair.Previous, pair.Current);
		}

		/// <summary>
		/// Resets y and z to 0. From (2,3,0), MoveToX(5) targets (5,0,0).
		/// </summary>
		public void MoveToX(int x) {
			MoveTo(new Vector3(x, 0, 0));
		}

		public void MoveToY(int y) {
			MoveTo(new Vector3(0, y, 0));
		}

		public void MoveToZ(int z) {
			MoveTo(new Vector3(0, 0, z));
		}

		/// <summary>
		/// Adds the offset to the current index; MoveBy(new Vector3(-1,0,0)) from (3,2,0) proposes
		/// (2,2,0). No range check is applied here either.
		/// </summary>
		public void MoveBy(Vector3 index) {
			var pair = new Pair<Vector3>(currentSelectionIndex, new Vector3(currentSelectionIndex.x + index.x, currentSelectionIndex.y + index.y, currentSelectionIndex.z + index.z));
			var moveAxis = COORDINATE_AXIS_TO_MOVE_AXIS_MAP[pair.GetChangedCoordinateAxis(true)];

			currentSelectionIndex = ApplyProjection(moveAxis, pair.Previous, pair.Current);
		}

		public void MoveByX(int x) {
			MoveBy(new Vector3(x, 0, 0));
		}

		public void MoveByY(int y) {
			MoveBy(new Vector3(0, y, 0));
		}

		public void MoveByZ(int z) {
			MoveBy(new Vector3(0, 0, z));
		}

		/// <summary>
		/// Any single predicate returning true blocks the move. Predicates receive the current
		/// index, not the proposed one.
		/// </summary>
		public bool CanMove(MoveAxis moveAxis) {
			if (null == _preventDelegateMap || ! _preventDelegateMap.ContainsKey(moveAxis)) {
				return true;
			}

			foreach (var info in _preventDelegateMap[moveAxis]) {
				if (info.Value(currentSelectionIndex)) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Duplicates are detected by instance ID. Pruning of null or destroyed entries happens
		/// only when a new target is added. The range is recomputed in either case.
		/// </summary>
		public void AddTarget(Rect rect) {
			if (! ExistsTarget(rect)) {
				CleanTarget();
				_cachedTargetList.Add(rect);
			}

			DeterminateSelectionRange();
		}

		/// <summary>
		/// The range is recomputed but never shrinks, because DeterminateSelectionRangeMin and
		/// DeterminateSelectionRangeMax combine with the existing bounds.
		/// </summary>
		public void RemoveTarget(Rect rect) {
			if (ExistsTarget(rect)) {
				_cachedTargetList.Remove(rect);
			}

			DeterminateSelectionRange();
		}

		public void DeterminateSelectionRange() {
			DeterminateSelectionRangeMin();
			DeterminateSelectionRangeMax();
		}

		/// <summary>
		/// A null rect matches nothing, and null entries in the list never match.
		/// </summary>
		public bool ExistsTarget(Rect rect) {
			return _cachedTargetList.Exists(obj => {
				return null != obj && null != rect && obj.GetInstanceID() == rect.GetInstanceID();
			});
		}

		/// <summary>
		/// Replaces the reactive property and all delegate maps but leaves _onSelectPublisher and
		/// _rpEventReceivable untouched. Destroy-driven removals registered earlier then act on the
		/// new, empty maps as no-ops.
		/// </summary>
		public void Clear() {
			_rpCurrentSelectionIndex = new UniRx.Vector3ReactiveProperty();
			_selectionRangeMaximum = Vector3.zero;
			_selectionRangeMinimum = Vector3.zero;

			_cachedTargetList = new List<Rect>();
			_projectionByPairDelegateMap = new Dictionary<string, Tuple<Predicate<Pair<Vector3>>, Func<Pair<Vector3>, Vector3>>>();
			_projectionByMoveAxisDelegateMap = new Dictionary<MoveAxis, Dictionary<string, Tuple<Predicate<Pair<Vector3>>, Func<Pair<Vector3>, Vector3>>>>();
			_preventDelegateMap = new Dictionary<MoveAxis, Dictionary<string, Predicate<Vector3>>>();
		}

		/// <summary>
		/// Builds a fresh list of entries that are non-null and whose gameObject is non-null, then
		/// swaps it in.
		/// </summary>
		private void CleanTarget() {
			var cleanedList = new List<Rect>();

			foreach (var rect in _cachedTargetList) {
				if (null != rect && null != rect.gameObject) {
					cleanedList.Add(rect);
				}
			}
			_cachedTargetList = cleanedList;
		}

		/// <summary>
		/// Both projection kinds are always evaluated, even when the per-axis one wins. For a Left
		/// move from (3,0,0) to (2,0,0) with no matching projection, the result is (2,0,0); a
		/// blocked or Unknown move returns (3,0,0).
		/// </summary>
		private Vector3 ApplyProjection(MoveAxis moveAxis, Vector3 before, Vector3 after) {
			var index = before;

			if (MoveAxis.Unknown != moveAxis && CanMove(moveAxis)) {
				var contentPrority = ApplyProjectionByPair(before, after);
				var generalPriority = ApplyProjectionByMoveAxis(moveAxis, before, after);

				if (generalPriority.Item1) {
					index = generalPriority.Item3;
				} else if (contentPrority.Item1) {
					index = contentPrority.Item3;
				} else {
					index = after;
				}
			}

			return index;
		}

		// <isProjected, key, convert>
		private Tuple<bool, string, Vector3> ApplyProjectionByPair(Vector3 before, Vector3 after) {
			// Every entry is tested. When several match, the last one in dictionary enumeration
			// order determines the index. The key is returned, but ApplyProjection reads only the
			// flag and the index.
			var isProjected = false;
			var key = string.Empty;
			var index = after;

			foreach (var info in _projectionByPairDelegateMap) {
				var projection = info.Value;

				if (projection.Item1(new Pair<Vector3>(before, after))) {
					isProjected = true;
					key = info.Key;
					index = info.Value.Item2(new Pair<Vector3>(before, after));
				}
			}

			return new Tuple<bool, string, Vector3>(isProjected, key, index);
		}

		// <isProjected, key, convert>
		private Tuple<bool, string, Vector3> ApplyProjectionByMoveAxis(MoveAxis moveAxis, Vector3 before, Vector3 after) {
			var isProjected = false;
			var key = string.Empty;
			var index = after;

			// An axis with no registered map yields (false, empty key, after), leaving the
			// decision to the pair projections.
			if (MoveAxis.Unknown != moveAxis && _projectionByMoveAxisDelegateMap.ContainsKey(moveAxis)) {
				foreach (var info in _projectionByMoveAxisDelegateMap[moveAxis]) {
					var projection = info.Value;

					if (projection.Item1(new Pair<Vector3>(before, after))) {
						isProjected = true;
						key = info.Key;
						index = info.Value.Item2(new Pair<Vector3>(before, after));
					}
				}
			}

			return new Tuple<bool, string, Vector3>(isProjected, key, index);
		}

		/// <summary>
		/// Combines with the existing minimum, using truncated target indexes. With minimum x 0 and
		/// targets at x -2 and 4, the minimum becomes -2 and stays -2 after the -2 target is
		/// removed.
		/// </summary>
		private void DeterminateSelectionRangeMin() {
			if (_cachedTargetList.Count > 0) {
				selectionRangeMinimum = new Vector3(
					Mathf.Min(selectionRangeMinimum.x, _cachedTargetList.Min(v => (int)v.selectionIndex.x)),
					Mathf.Min(selectionRangeMinimum.y, _cachedTargetList.Min(v => (int)v.selectionIndex.y)),
					Mathf.Min(selectionRangeMinimum.z, _cachedTargetList.Min(v => (int)v.selectionIndex.z))
				);
			}
		}

		/// <summary>
		/// Same as the minimum, but with Max. Targets at y 0..6 and an existing maximum of 3 give
		/// 6.
		/// </summary>
		private void DeterminateSelectionRangeMax() {
			if (_cachedTargetList.Count > 0) {
				selectionRangeMaximum = new Vector3(
					Mathf.Max(selectionRangeMaximum.x, _cachedTargetList.Max(v => (int)v.selectionIndex.x)),
					Mathf.Max(selectionRangeMaximum.y, _cachedTargetList.Max(v => (int)v.selectionIndex.y)),
					Mathf.Max(selectionRangeMaximum.z, _cachedTargetList.Max(v => (int)v.selectionIndex.z))
				);
			}
		}
	}
}
