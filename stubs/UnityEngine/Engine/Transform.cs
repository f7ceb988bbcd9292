// Stand-in for UnityEngine.Transform/RectTransform/RectTransformUtility (engine not available): hierarchy, local/world transforms, anchored UI rects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable {
		internal Transform parentRaw;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;
		protected internal Transform() { }

		public virtual Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Transform parent { get => parentRaw; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.parentRaw != null) t = t.parentRaw; return t; } }
		public int childCount => children.Count;
		/// <summary>
		/// Unlike Unity, which sets this to true whenever position, rotation or scale changes, this
		/// stub never sets it; it only holds what callers assign.
		/// </summary>
		public bool hasChanged { get; set; }
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 position {
			get => parentRaw == null ? localPosition : parentRaw.TransformPoint(localPosition);
			set => localPosition = parentRaw == null ? value : parentRaw.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => parentRaw == null ? lr : parentRaw.rotation * lr;
			set => lr = parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentRaw == null ? ls : Vector3.Scale(parentRaw.lossyScale, ls);
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p) {
			p = lr * Vector3.Scale(ls, p) + localPosition;
			return parentRaw == null ? p : parentRaw.TransformPoint(p);
		}
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (parentRaw != null) p = parentRaw.InverseTransformPoint(p);
			p = Quaternion.Inverse(lr) * (p - localPosition);
			return new Vector3(Div(p.x, ls.x), Div(p.y, ls.y), Div(p.z, ls.z));
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public Vector3 TransformVector(Vector3 v) => TransformPoint(v) - TransformPoint(Vector3.zero);
		public Vector3 InverseTransformVector(Vector3 v) => InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero);
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		internal Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

		public void Translate(Vector3 t, Space relativeTo = Space.Self) { position += relativeTo == Space.World ? t : TransformDirection(t); }
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
		public void Rotate(Vector3 euler, Space relativeTo = Space.Self) {
			var q = Quaternion.Euler(euler);
			if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
		public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }

		// hierarchy
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == this || gameObject.destroyed) return;
			for (var t = p; t != null; t = t.parentRaw) if (t == this) return;
			bool before = gameObject.activeInHierarchy;
			SetParentRaw(p, worldPositionStays);
			bool after = gameObject.activeInHierarchy;
			if (before != after) GameObject.Propagate(gameObject, after);
		}
		internal void SetParentRaw(Transform p, bool worldPositionStays) {
			Vector3 wp = position, wsc = lossyScale; Quaternion wr = rotation;
			DetachFromParent();
			if (p != null) { parentRaw = p; p.children.Add(this); }
			if (worldPositionStays) {
				rotation = wr;
				var ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z));
				position = wp;
			}
		}
		internal void DetachFromParent() { parentRaw?.children.Remove(this); parentRaw = null; }
		public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }
		public int GetSiblingIndex() => parentRaw == null ? GameObject.all.FindAll(g => g.transform.parentRaw == null && !g.destroyed).IndexOf(gameObject) : parentRaw.children.IndexOf(this);
		public void SetSiblingIndex(int index) {
			// Unlike Unity, which reorders root objects within the scene, this stub ignores the
			// call for a transform that has no parent.
			if (parentRaw == null) return;
			var list = parentRaw.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentRaw) if (t == p) return true; return false; }
		public Transform Find(string n) {
			var t = this;
			foreach (var part in n.Split('/')) {
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t.children) if (!c.gameObject.destroyed && c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string n) => Find(n);

		// clone / replacement support
		internal virtual void CopyLocalFrom(Transform t) { lp = t.lp; lr = t.lr; ls = t.ls; }
		internal void TakeOver(Transform old) {
			CopyLocalFrom(old);
			parentRaw = old.parentRaw;
			if (parentRaw != null) parentRaw.children[parentRaw.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (var c in children) c.parentRaw = this;
			awoken = old.awoken; enabledCalled = old.enabledCalled;
			old.destroyed = true;
		}
	}

	public class RectTransform : Transform {
		public enum Edge { Left, Right, Top, Bottom }
		public enum Axis { Horizontal, Vertical }
		Vector2 amin = new Vector2(0.5f, 0.5f), amax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f), size = new Vector2(100, 100), apos;

		public Vector2 anchorMin { get => amin; set => amin = value; }
		public Vector2 anchorMax { get => amax; set => amax = value; }
		public Vector2 pivot { get => piv; set => piv = value; }
		public Vector2 sizeDelta { get => size; set => size = value; }
		public Vector2 anchoredPosition { get => apos; set => apos = value; }
		public Vector3 anchoredPosition3D { get => new Vector3(apos.x, apos.y, lp.z); set { apos = value; lp.z = value.z; } }
		public Vector2 offsetMin {
			get => apos - Vector2.Scale(size, piv);
			set { var o = value - offsetMin; size -= o; apos += Vector2.Scale(o, Vector2.one - piv); }
		}
		public Vector2 offsetMax {
			get => apos + Vector2.Scale(size, Vector2.one - piv);
			set { var o = value - offsetMax; size += o; apos += Vector2.Scale(o, piv); }
		}
		Rect ParentRect => parentRaw is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);
		// the reference point the anchored position is measured from, in the parent's local space
		Vector2 AnchorReference {
			get {
				var pr = ParentRect;
				var a0 = pr.min + Vector2.Scale(pr.size, amin);
				var a1 = pr.min + Vector2.Scale(pr.size, amax);
				return a0 + Vector2.Scale(a1 - a0, piv);
			}
		}
		public override Vector3 localPosition {
			get { var p = AnchorReference + apos; return new Vector3(p.x, p.y, lp.z); }
			set { apos = (Vector2)value - AnchorReference; lp.z = value.z; }
		}
		public Rect rect {
			get {
				var s = Vector2.Scale(ParentRect.size, amax - amin) + size;
				return new Rect(-piv.x * s.x, -piv.y * s.y, s.x, s.y);
			}
		}
		public void GetLocalCorners(Vector3[] corners) {
			var r = rect;
			corners[0] = new Vector3(r.xMin, r.yMin); corners[1] = new Vector3(r.xMin, r.yMax);
			corners[2] = new Vector3(r.xMax, r.yMax); corners[3] = new Vector3(r.xMax, r.yMin);
		}
		public void GetWorldCorners(Vector3[] corners) {
			GetLocalCorners(corners);
			for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float s) {
			int i = (int)axis;
			var d = size; d[i] = s - ParentRect.size[i] * (amax[i] - amin[i]); size = d;
		}
		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float s) {
			int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			float a = end ? 1 : 0;
			var v = amin; v[axis] = a; amin = v; v = amax; v[axis] = a; amax = v;
			var sd = size; sd[axis] = s; size = sd;
			var ap = apos; ap[axis] = end ? -inset - s * (1 - piv[axis]) : inset + s * piv[axis]; apos = ap;
		}
		/// <summary>
		/// Unlike Unity, which recalculates pending layout, this stub has nothing to do here,
		/// because rect and localPosition are worked out from the anchors each time they are read.
		/// </summary>
		public void ForceUpdateRectTransforms() { }
		internal override void CopyLocalFrom(Transform t) {
			base.CopyLocalFrom(t);
			if (t is RectTransform r) { amin = r.amin; amax = r.amax; piv = r.piv; size = r.size; apos = r.apos; }
			else { var p = (Vector2)t.lp; lp = t.lp; apos = p - AnchorReference; }
		}
	}

	public static class RectTransformUtility {
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint) {
			worldPoint = screenPoint;
			if (cam == null) return true;
			// intersect the camera ray with the rectangle's plane
			var n = rect.rotation * Vector3.back;
			Vector3 o = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, cam.nearClipPlane));
			Vector3 dir = cam.orthographic ? cam.transform.forward : (o - cam.transform.position).normalized;
			float den = Vector3.Dot(dir, n);
			if (Mathf.Abs(den) < 1e-6f) return false;
			float t = Vector3.Dot(rect.position - o, n) / den;
			worldPoint = o + dir * t;
			return true;
		}
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
			localPoint = Vector2.zero;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var w)) return false;
			localPoint = rect.InverseTransformPoint(w);
			return true;
		}
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
			ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var l) && rect.rect.Contains(l);
	}
}
