// Stand-in for UnityEngine.UI controls (engine not available): CanvasScaler, ScrollRect (drag scrolls the
// content; normalized positions computed from content and viewport rects), Scrollbar and InputField (data only).
// CanvasScaler sets its root canvas' scale factor as the engine does.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class CanvasScaler : UIBehaviour {
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
		public ScaleMode uiScaleMode { get; set; }
		public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
		public ScreenMatchMode screenMatchMode { get; set; }
		public float matchWidthOrHeight { get; set; }
		public float referencePixelsPerUnit { get; set; } = 100;
		public float scaleFactor { get; set; } = 1;

		// like the engine, the root canvas' scale factor follows the screen every frame
		protected virtual void OnEnable() => Handle();
		protected virtual void Update() => Handle();
		void Handle() {
			var canvas = GetComponent<Canvas>();
			if (canvas == null || !canvas.isRootCanvas || canvas.renderMode == RenderMode.WorldSpace) return;
			float s = scaleFactor, w = Screen.width / referenceResolution.x, h = Screen.height / referenceResolution.y;
			// ConstantPhysicalSize leaves the scaleFactor property as it is here, whereas Unity
			// computes the factor from Screen.dpi and the chosen physical unit.
			if (uiScaleMode == ScaleMode.ScaleWithScreenSize)
				s = screenMatchMode == ScreenMatchMode.Expand ? Mathf.Min(w, h) : screenMatchMode == ScreenMatchMode.Shrink ? Mathf.Max(w, h)
					: (float)Math.Pow(2, Mathf.Lerp((float)Math.Log(w, 2), (float)Math.Log(h, 2), matchWidthOrHeight));
			canvas.scaleFactor = s;
			canvas.referencePixelsPerUnit = referencePixelsPerUnit;
		}
	}

	public class Scrollbar : UIBehaviour {
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		public Direction direction { get; set; }
		public RectTransform handleRect { get; set; }
	}

	public class InputField : UIBehaviour {
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum InputType { Standard, AutoCorrect, Password }
		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
		public ContentType contentType { get; set; }
		public InputType inputType { get; set; }
		public LineType lineType { get; set; }
		public Text textComponent { get; set; }
	}

	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public Scrollbar verticalScrollbar { get; set; }
		public Vector2 velocity { get; set; }
		Vector2 cursorStart;
		Vector3 contentStart;
		bool dragging;

		RectTransform viewRect => viewport != null ? viewport : transform as RectTransform;

		// content's bounds in the view's local space along an axis
		void GetBounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize) {
			var r = viewRect.rect;
			viewMin = axis == 0 ? r.xMin : r.yMin;
			viewSize = axis == 0 ? r.width : r.height;
			contentMin = viewMin; contentSize = viewSize;
			if (content == null) return;
			var corners = new Vector3[4];
			content.GetWorldCorners(corners);
			float min = float.MaxValue, max = float.MinValue;
			foreach (var c in corners) { float v = viewRect.InverseTransformPoint(c)[axis]; if (v < min) min = v; if (v > max) max = v; }
			contentMin = min; contentSize = max - min;
		}

		float GetNormalizedPosition(int axis) {
			GetBounds(axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize);
			if (contentSize <= viewSize || Mathf.Approximately(contentSize, viewSize)) return viewMin > contentMin ? 1 : 0;
			return (viewMin - contentMin) / (contentSize - viewSize);
		}

		void SetNormalizedPosition(float value, int axis) {
			if (content == null) return;
			GetBounds(axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize);
			float newMin = viewMin - value * (contentSize - viewSize);
			var p = content.localPosition;
			float np = p[axis] + newMin - contentMin;
			if (Mathf.Abs(p[axis] - np) > 0.01f) { p[axis] = np; content.localPosition = p; velocity = Vector2.zero; }
		}

		public float horizontalNormalizedPosition { get => GetNormalizedPosition(0); set => SetNormalizedPosition(value, 0); }
		public float verticalNormalizedPosition { get => GetNormalizedPosition(1); set => SetNormalizedPosition(value, 1); }
		public void StopMovement() { velocity = Vector2.zero; }

		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }
		/// <summary>
		/// Any pointer button starts a drag here; Unity's ScrollRect ignores drags made with a
		/// button other than the left one.
		/// </summary>
		public virtual void OnBeginDrag(PointerEventData eventData) {
			if (!IsActive() || content == null) return;
			dragging = RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, Raycasting.CameraFor(gameObject), out cursorStart);
			contentStart = content.localPosition;
		}
		public virtual void OnDrag(PointerEventData eventData) {
			if (!dragging || !IsActive() || content == null) return;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, Raycasting.CameraFor(gameObject), out var cursor)) return;
			var delta = cursor - cursorStart;
			// In Elastic mode the content follows the cursor one to one even past its bounds,
			// whereas Unity damps that overshoot. Velocity is never computed from the drag, so
			// nothing keeps moving after release as Unity's inertia would.
			var p = contentStart + new Vector3(horizontal ? delta.x : 0, vertical ? delta.y : 0, 0);
			content.localPosition = p;
			if (movementType == MovementType.Clamped) Clamp();
		}
		public virtual void OnEndDrag(PointerEventData eventData) {
			dragging = false;
			if (movementType != MovementType.Unrestricted) Clamp();
		}

		// keeps the content covering the view (the elastic spring-back, done at once)
		void Clamp() {
			for (int axis = 0; axis < 2; axis++) {
				if (axis == 0 ? !horizontal : !vertical) continue;
				float n = GetNormalizedPosition(axis);
				if (n < 0 || n > 1) SetNormalizedPosition(Mathf.Clamp01(n), axis);
			}
		}
	}
}
