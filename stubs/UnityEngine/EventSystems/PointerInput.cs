// Stand-in for the touch input module's event routing (engine not available): raycasts and pointer gestures.
// PointerInput is a stand-in-only API for the host and tests: it plays a finger on a GameObject the way
// StandaloneInputModule processes a touch (enter/down/up/click, begin-drag/drag/drop/end-drag, exit),
// one frame per step, sending the events to whatever the raycast at the finger's position hits.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems {
	public static class PointerInput {
		public const int pointerId = PointerInputModule.kMouseLeftId;
		static PointerEventData fallbackData;
		static PointerInput() { PlayerLoop.resetting += () => fallbackData = null; }
		// a step of the gesture lasts a frame (when called between frames, as the host and tests do)
		static void Frame() { if (PlayerLoop.phase == 0) PlayerLoop.RunFrame(); }

		// enter, down, (a frame), up, click, exit at the target's centre; true if the raycast hit the target (or a child).
		// The art and its layout are blank placeholders, so parts overlap that wouldn't on a device: when the raycast
		// passes through the target, the target is what the finger meant (on the press and the lift), whatever blank
		// part lies over it.
		public static bool Tap(GameObject target) {
			if (!Usable(target)) return false;
			aimedAt = target;
			var hit = IsWithin(Press(ScreenPointOf(target)), target);
			Frame();
			Release();
			aimedAt = null;
			return hit;
		}

		// down at the target's centre, then the finger moves by delta in steps (a frame each), then lifts; while
		// the finger is over the target, the target is preferred, as Tap does
		public static bool Drag(GameObject target, Vector2 delta, int steps = 5) {
			if (!Usable(target)) return false;
			var start = ScreenPointOf(target);
			aimedAt = target;
			var hit = Press(start);
			Slide(start, delta, steps);
			Release();
			aimedAt = null;
			return IsWithin(hit, target);
		}

		// drags 'dragged' from its centre to the centre of 'onto' and lifts the finger there (drop, end-drag);
		// true if the finger started on 'dragged', preferred as Tap does (what the drop lands on is the raycast's business)
		public static bool Drop(GameObject dragged, GameObject onto) {
			if (!Usable(dragged) || !Usable(onto)) return false;
			var start = ScreenPointOf(dragged);
			var end = ScreenPointOf(onto);
			aimedAt = dragged;
			var hit = Press(start);
			aimedAt = null;
			Slide(start, end - start, 5);
			Release();
			return IsWithin(hit, dragged);
		}

		// the screen point of a GameObject's centre: its RectTransform's world centre (else its position) seen
		// through its root canvas's camera (screen = world for an overlay canvas)
		public static Vector2 ScreenPointOf(GameObject go) {
			Vector3 world = go.transform.position;
			if (go.transform is RectTransform rt) {
				var c = new Vector3[4];
				rt.GetWorldCorners(c);
				world = (c[0] + c[2]) * 0.5f;
			}
			return RectTransformUtility.WorldToScreenPoint(Raycasting.CameraFor(go), world);
		}

		public static PointerEventData current => Data(false);

		static GameObject aimedAt;
		static bool Usable(GameObject go) => go != null && go.activeInHierarchy;
		static bool IsWithin(GameObject hit, GameObject target) => hit != null && hit.transform.IsChildOf(target.transform);

		static PointerEventData Data(bool create) {
			var es = EventSystem.current;
			var module = es != null ? es.currentInputModule as PointerInputModule : null;
			PointerEventData data;
			if (module != null) {
				if (!module.m_PointerData.TryGetValue(pointerId, out data) && create)
					module.m_PointerData[pointerId] = data = new PointerEventData(es) { pointerId = pointerId };
			} else {
				data = fallbackData;
				if (data == null && create) fallbackData = data = new PointerEventData(es) { pointerId = pointerId };
			}
			return data;
		}

		static GameObject RaycastAt(PointerEventData data, Vector2 position) {
			data.Reset();
			data.delta = position - data.position;
			data.position = position;
			Input.SetPointer(position);
			var results = new List<RaycastResult>();
			Raycasting.RaycastAll(data, results);
			var first = results.FirstOrDefault(r => aimedAt != null && IsWithin(r.gameObject, aimedAt));
			if (first.gameObject == null && aimedAt != null) {
				// a raycaster that reports only its front-most hit hides the target: look through, taking a part
				// as such a raycaster does, by the part's own raycast filter
				var through = new List<RaycastResult>();
				Raycasting.GraphicRaycast(position, through, true);
				first = through.LastOrDefault(r => IsWithin(r.gameObject, aimedAt));
			}
			if (first.gameObject == null) first = results.FirstOrDefault(r => r.gameObject != null);
			data.pointerCurrentRaycast = first;
			return first.gameObject;
		}

		static GameObject Press(Vector2 position) {
			var data = Data(true);
			data.position = position;
			var over = RaycastAt(data, position);
			data.delta = Vector2.zero;
			data.button = PointerEventData.InputButton.Left;
			data.eligibleForClick = true;
			data.dragging = false;
			data.useDragThreshold = true;
			data.pressPosition = position;
			data.pointerPressRaycast = data.pointerCurrentRaycast;
			if (data.pointerEnter != over) HandlePointerExitAndEnter(data, over);
			var pressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
			float time = Time.unscaledTime;
			if (pressed == data.lastPress && time - data.clickTime < 0.3f) data.clickCount++; else data.clickCount = 1;
			data.clickTime = time;
			data.pointerPress = pressed;
			data.rawPointerPress = over;
			data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
			if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
			return over;
		}

		static void Slide(Vector2 start, Vector2 delta, int steps) {
			steps = Math.Max(1, steps);
			for (int i = 1; i <= steps; i++) {
				Frame();
				Move(start + delta * ((float)i / steps));
			}
			Frame();
		}

		static void Move(Vector2 position) {
			var data = Data(true);
			var over = RaycastAt(data, position);
			HandlePointerExitAndEnter(data, over);
			if (!data.IsPointerMoving() || data.pointerDrag == null) return;
			float threshold = EventSystem.current != null ? EventSystem.current.pixelDragThreshold : 10;
			if (!data.dragging && (!data.useDragThreshold || (data.pressPosition - data.position).sqrMagnitude >= threshold * threshold)) {
				ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
				data.dragging = true;
			}
			if (!data.dragging) return;
			if (data.pointerPress != data.pointerDrag) {
				ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
				data.eligibleForClick = false;
				data.pointerPress = null;
				data.rawPointerPress = null;
			}
			ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
		}

		static GameObject Release() {
			var data = Data(true);
			var over = RaycastAt(data, data.position);
			data.delta = Vector2.zero;
			ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
			var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
			if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
				ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
			else if (data.pointerDrag != null && data.dragging)
				ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.dropHandler);
			data.eligibleForClick = false;
			data.pointerPress = null;
			data.rawPointerPress = null;
			if (data.pointerDrag != null && data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
			data.dragging = false;
			data.pointerDrag = null;
			HandlePointerExitAndEnter(data, null);
			Input.SetPointer(null);
			return over;
		}

		static void HandlePointerExitAndEnter(PointerEventData data, GameObject newEnter) {
			if (newEnter == null || data.pointerEnter == null) {
				foreach (var h in data.hovered.ToArray()) ExecuteEvents.Execute(h, data, ExecuteEvents.pointerExitHandler);
				data.hovered.Clear();
				if (newEnter == null) { data.pointerEnter = null; return; }
			}
			if (data.pointerEnter == newEnter) return;
			Transform common = null;
			if (data.pointerEnter != null)
				for (var t = newEnter.transform; t != null && common == null; t = t.parent)
					if (data.pointerEnter.transform.IsChildOf(t)) common = t;
			if (data.pointerEnter != null)
				for (var t = data.pointerEnter.transform; t != null && t != common; t = t.parent) {
					ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
					data.hovered.Remove(t.gameObject);
				}
			data.pointerEnter = newEnter;
			for (var t = newEnter.transform; t != null && t != common; t = t.parent) {
				ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
				data.hovered.Add(t.gameObject);
			}
		}
	}

	// EventSystem.RaycastAll: every active raycaster (BaseRaycaster) adds its hits, sorted front-most first.
	// With no raycaster in the world it raycasts as a GraphicRaycaster on every canvas would.
	static class Raycasting {
		internal static void RaycastAll(PointerEventData data, List<RaycastResult> results) {
			results.Clear();
			BaseRaycaster.all.RemoveAll(r => r == null);
			var modules = BaseRaycaster.all.Where(r => r.IsActive()).ToArray();
			if (modules.Length == 0) GraphicRaycast(data.position, results);
			foreach (var m in modules) m.Raycast(data, results);
			var sorted = results.Select((r, i) => (r, i)).OrderBy(x => x, Comparer<(RaycastResult r, int i)>.Create((a, b) => { int c = Compare(a.r, b.r); return c != 0 ? c : a.i.CompareTo(b.i); })).Select(x => x.r).ToList();
			results.Clear();
			results.AddRange(sorted);
		}

		static int Compare(RaycastResult l, RaycastResult r) {
			if (l.module != r.module && l.module != null && r.module != null) {
				Camera lc = l.module.eventCamera, rc = r.module.eventCamera;
				if (lc != null && rc != null && lc.depth != rc.depth) return rc.depth.CompareTo(lc.depth);
				if (l.module.sortOrderPriority != r.module.sortOrderPriority) return r.module.sortOrderPriority.CompareTo(l.module.sortOrderPriority);
				if (l.module.renderOrderPriority != r.module.renderOrderPriority) return r.module.renderOrderPriority.CompareTo(l.module.renderOrderPriority);
			}
			if (l.sortingLayer != r.sortingLayer) return r.sortingLayer.CompareTo(l.sortingLayer);
			if (l.sortingOrder != r.sortingOrder) return r.sortingOrder.CompareTo(l.sortingOrder);
			if (l.depth != r.depth && l.module == r.module) return r.depth.CompareTo(l.depth);
			if (l.distance != r.distance) return l.distance.CompareTo(r.distance);
			return l.index.CompareTo(r.index);
		}

		// the camera a GameObject is seen through: its root canvas's camera (none for overlay), else the main camera
		internal static Camera CameraFor(GameObject go) {
			Canvas root = null;
			for (var t = go.transform; t != null; t = t.parent) { var c = t.GetComponent<Canvas>(); if (c != null) root = c; }
			if (root != null) return root.renderMode == RenderMode.ScreenSpaceOverlay ? null : root.worldCamera;
			return Camera.main;
		}

		// Hits active objects with a RectTransform holding a raycast-target Graphic or an event handler, whose
		// rect contains the point and whose ICanvasRaycastFilters accept it; later in drawing order = in front.
		// byOwnFilter: a part with a raycast filter of its own is taken by that filter alone, as a raycaster
		// that asks the parts themselves takes it (no CanvasGroup enters).
		internal static void GraphicRaycast(Vector2 position, List<RaycastResult> results, bool byOwnFilter = false) {
			int order = 0;
			foreach (var root in GameObject.all.ToArray())
				if (!root.destroyed && root.transform.parent == null && root.activeInHierarchy) Visit(root, position, results, ref order, 0, byOwnFilter);
		}

		static void Visit(GameObject go, Vector2 position, List<RaycastResult> results, ref int order, int sortingOrder, bool byOwnFilter) {
			var canvas = go.GetComponent<Canvas>();
			if (canvas != null && (canvas.overrideSorting || go.transform.parent == null || go.transform.parent.GetComponentInParent<Canvas>() == null)) sortingOrder = canvas.sortingOrder;
			order++;
			if (go.transform is RectTransform rt && IsTarget(go) && Accepts(go, rt, position, byOwnFilter))
				results.Add(new RaycastResult { gameObject = go, depth = order, sortingOrder = sortingOrder, screenPosition = position, worldPosition = rt.position });
			for (int i = 0; i < go.transform.childCount; i++) {
				var child = go.transform.GetChild(i).gameObject;
				if (child.activeInHierarchy) Visit(child, position, results, ref order, sortingOrder, byOwnFilter);
			}
		}

		static bool IsTarget(GameObject go) => go.GetComponents<Component>().Any(c =>
			c is UI.Graphic g ? g.raycastTarget && g.isActiveAndEnabled : c is IEventSystemHandler && (!(c is Behaviour b) || b.isActiveAndEnabled));

		static bool Accepts(GameObject go, RectTransform rt, Vector2 position, bool byOwnFilter) {
			var cam = CameraFor(go);
			var filters = go.GetComponents<ICanvasRaycastFilter>().Where(f => !(f is Behaviour b && !b.isActiveAndEnabled)).ToArray();
			if (byOwnFilter && filters.Length > 0) return filters.All(f => f.IsRaycastLocationValid(position, cam));
			if (!RectTransformUtility.RectangleContainsScreenPoint(rt, position, cam)) return false;
			foreach (var f in filters)
				if (!f.IsRaycastLocationValid(position, cam)) return false;
			for (var t = go.transform; t != null; t = t.parent) {
				var group = t.GetComponent<CanvasGroup>();
				if (group == null) continue;
				if (!group.blocksRaycasts) return false;
				if (group.ignoreParentGroups) break;
			}
			return true;
		}
	}
}
