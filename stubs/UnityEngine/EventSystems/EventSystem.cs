// Stand-in for UnityEngine.EventSystems (engine not available): EventSystem, raycasters, input modules and event data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems {
	public abstract class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour {
		static readonly List<EventSystem> systems = new List<EventSystem>();
		public static EventSystem current {
			get { systems.RemoveAll(s => s == null); return systems.Count > 0 ? systems[0] : null; }
			set { if (systems.Remove(value)) systems.Insert(0, value); }
		}
		public int pixelDragThreshold { get; set; } = 10;
		public BaseInputModule currentInputModule => GetComponents<BaseInputModule>().FirstOrDefault(m => m.IsActive());
		protected virtual void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
		protected virtual void OnDisable() { systems.Remove(this); }
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => Raycasting.RaycastAll(eventData, raycastResults);
	}

	public abstract class BaseRaycaster : UIBehaviour {
		internal static readonly List<BaseRaycaster> all = new List<BaseRaycaster>();
		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
		public abstract Camera eventCamera { get; }
		public virtual int sortOrderPriority => int.MinValue;
		public virtual int renderOrderPriority => int.MinValue;
		protected virtual void OnEnable() { if (!all.Contains(this)) all.Add(this); }
		protected virtual void OnDisable() { all.Remove(this); }
	}

	public struct RaycastResult {
		public GameObject gameObject { get; set; }
		public BaseRaycaster module;
		public float distance;
		public float index;
		public int depth;
		public int sortingLayer;
		public int sortingOrder;
		public Vector3 worldPosition;
		public Vector3 worldNormal;
		public Vector2 screenPosition;
		public bool isValid => module != null && gameObject != null;
		public void Clear() { this = default; }
		public override string ToString() => gameObject == null ? "" : $"Name: {gameObject.name}\nmodule: {module}\ndistance: {distance}\nindex: {index}\ndepth: {depth}\nsortingOrder: {sortingOrder}";
	}

	public abstract class BaseInputModule : UIBehaviour {
		protected EventSystem eventSystem => GetComponent<EventSystem>();
		public virtual void Process() { }
	}

	public abstract class PointerInputModule : BaseInputModule {
		public const int kMouseLeftId = -1;
		public const int kMouseRightId = -2;
		public const int kMouseMiddleId = -3;
		public const int kFakeTouchesId = -4;
		protected internal readonly Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();
	}

	/// <summary>
	/// Process is left empty and this class adds nothing, so this module raises no events on its
	/// own. Unity's StandaloneInputModule processes mouse, touch and navigation input each frame.
	/// </summary>
	public class StandaloneInputModule : PointerInputModule { }

	public abstract class AbstractEventData {
		protected bool m_Used;
		public virtual void Reset() { m_Used = false; }
		public virtual void Use() { m_Used = true; }
		public virtual bool used => m_Used;
	}

	public class BaseEventData : AbstractEventData {
		readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public BaseInputModule currentInputModule => m_EventSystem != null ? m_EventSystem.currentInputModule : null;
		public GameObject selectedObject { get; set; }
	}

	public enum MoveDirection { Left, Up, Right, Down, None }

	public class AxisEventData : BaseEventData {
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 moveVector { get; set; }
		public MoveDirection moveDir { get; set; }
	}

	public class PointerEventData : BaseEventData {
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }
		GameObject m_PointerPress;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerEnter { get; set; }
		public GameObject lastPress { get; private set; }
		public GameObject rawPointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public GameObject pointerPress {
			get => m_PointerPress;
			set { if (m_PointerPress != value) { lastPress = m_PointerPress; m_PointerPress = value; } }
		}
		public RaycastResult pointerCurrentRaycast { get; set; }
		public RaycastResult pointerPressRaycast { get; set; }
		public List<GameObject> hovered = new List<GameObject>();
		public bool eligibleForClick { get; set; }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public float clickTime { get; set; }
		public int clickCount { get; set; }
		public Vector2 scrollDelta { get; set; }
		public bool useDragThreshold { get; set; }
		public bool dragging { get; set; }
		public InputButton button { get; set; }
		public Camera enterEventCamera => pointerCurrentRaycast.module != null ? pointerCurrentRaycast.module.eventCamera : null;
		public Camera pressEventCamera => pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null;
		public bool IsPointerMoving() => delta.sqrMagnitude > 0f;
		public bool IsScrolling() => scrollDelta.sqrMagnitude > 0f;
		public override string ToString() => $"<b>Position</b>: {position}\n<b>delta</b>: {delta}\n<b>eligibleForClick</b>: {eligibleForClick}\n<b>pointerEnter</b>: {pointerEnter}\n<b>pointerPress</b>: {pointerPress}\n<b>pointerDrag</b>: {pointerDrag}\n<b>Use Drag Threshold</b>: {useDragThreshold}";
	}

	public enum EventTriggerType {
		PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
		UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
		Submit = 15, Cancel = 16
	}
}
