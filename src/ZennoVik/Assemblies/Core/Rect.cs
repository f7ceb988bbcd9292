/*
 * Drives a Unity RectTransform from serialized layout settings (size, anchor, pivot, stretch,
 * alpha). It also registers the object with the current root's raycaster and selector, tests
 * pointer positions against a chosen collider shape, and passes chosen events on to the next rect
 * behind it. Prepare queues two delegates: the first adds the RectTransform, and the second
 * reports false until it exists, then pushes every setting onto it. Property setters that have an
 * Apply method call it only when the value changes. The sorting coroutine waits for a Rect parent,
 * may move this object under a Panel whose sorting layer matches, then reorders the parent's Rect
 * children by layer, order and sibling index.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using UnityEngine;
using Application = UnityEngine.Application;
using UnityEngine.EventSystems;
using UniRx;

namespace ZennoVik.Assemblies.Core
{
	public class Rect : Base, ICanvasRaycastFilter
	{
		/// <summary>
		/// Each value ORs one vertical and one horizontal RelativePosition bit;
		/// CalculateRelativePosition turns it into normalized coordinates, e.g. TopRight = 1|32 =
		/// 33 → (1, 1).
		/// </summary>
		public enum Pivot
		{
			TopLeft      = (int)RelativePosition.Top | (int)RelativePosition.Left,
			TopCenter    = (int)RelativePosition.Top | (int)RelativePosition.Center,
			TopRight     = (int)RelativePosition.Top | (int)RelativePosition.Right,
			MiddleLeft   = (int)RelativePosition.Middle | (int)RelativePosition.Left,
			MiddleCenter = (int)RelativePosition.Middle | (int)RelativePosition.Center,
			MiddleRight  = (int)RelativePosition.Middle | (int)RelativePosition.Right,
			BottomLeft   = (int)RelativePosition.Bottom | (int)RelativePosition.Left,
			BottomCenter = (int)RelativePosition.Bottom | (int)RelativePosition.Center,
			BottomRight  = (int)RelativePosition.Bottom | (int)RelativePosition.Right,
		};

		/// <summary>
		/// Uses the same bit layout as Pivot so both go through CalculateRelativePosition;
		/// ApplyAnchor sets anchorMin and anchorMax to that single point.
		/// </summary>
		public enum Anchor
		{
			TopLeft      = (int)RelativePosition.Top | (int)RelativePosition.Left,
			TopCenter    = (int)RelativePosition.Top | (int)RelativePosition.Center,
			TopRight     = (int)RelativePosition.Top | (int)RelativePosition.Right,
			MiddleLeft   = (int)RelativePosition.Middle | (int)RelativePosition.Left,
			MiddleCenter = (int)RelativePosition.Middle | (int)RelativePosition.Center,
			MiddleRight  = (int)RelativePosition.Middle | (int)RelativePosition.Right,
			BottomLeft   = (int)RelativePosition.Bottom | (int)RelativePosition.Left,
			BottomCenter = (int)RelativePosition.Bottom | (int)RelativePosition.Center,
			BottomRight  = (int)RelativePosition.Bottom | (int)RelativePosition.Right,
		};

		/// <summary>
		/// Used as bit flags: Both = 3 carries both the Horizontal and Vertical bits, and
		/// ApplyStretch tests each bit on its own.
		/// </summary>
		public enum Stretch
		{
			None       = 0,
			Horizontal = 1,
			Vertical   = 2,
			Both       = 3,
		};

		/// <summary>
		/// Picks the hit test that IsRaycastLocationValid runs; Custom goes to
		/// IsContainsScreenPoint, which returns false unless a subclass overrides it.
		/// </summary>
		public enum ColliderShape
		{
			Default   = 0,
			Rectangle = 1,
			Circle    = 2,
			Ellipse   = 3,
			Custom    = 4,
		};
		
		public delegate void OnPointerEventDelegate(PointerEventData eventData);
		
		/// <summary>
		/// Each bit matches one EventTriggerType through _eventTriggerTypePenetrateEventTypeMap; a
		/// set bit makes this rect forward that event to the next rect behind it via RaycastToBack.
		/// </summary>
		[System.Flags]
		public enum PenetrateEventType
		{
			PointerEnter   = 1,
			PointerExit    = 2,
			PointerDown    = 4,
			PointerUp      = 8,
			PointerClick   = 16,
			Drag           = 32,
			Drop           = 64,
			Scroll         = 128,
			UpdateSelected = 256,
			Select         = 512,
			Deselect       = 1024,
			Move           = 2048,
			
			InitializePotentialDrag = 4096,
			BeginDrag               = 8192,
			EndDrag                 = 16384,
			Submit                  = (1 << 15),
			Cancel                  = (1 << 16),
		};
  
		/// <summary>
		/// Vertical bits (1, 2, 4) and horizontal bits (8, 16, 32) never overlap, so one int
		/// carries both axes.
		/// </summary>
		private enum RelativePosition
		{
			Top    = 1, 
      Middle = 2,
			Bottom = 4,

			Left   = 8,
			Center = 16,
			Right  = 32,
		};
		
		/// <summary>
		/// Serves both as the bit lookup in AddEventHandlerForPenetrate and as the full list of
		/// event types that ApplyEventHandlerForPenetrate walks.
		/// </summary>
		protected static Dictionary<EventTriggerType, PenetrateEventType> _eventTriggerTypePenetrateEventTypeMap = new Dictionary<EventTriggerType, PenetrateEventType>
		{
			{ EventTriggerType.PointerEnter,  PenetrateEventType.PointerEnter },
			{ EventTriggerType.PointerExit,  PenetrateEventType.PointerExit },
			{ EventTriggerType.PointerDown,   PenetrateEventType.PointerDown },
			{ EventTriggerType.PointerUp,     PenetrateEventType.PointerUp },
			{ EventTriggerType.PointerClick,  PenetrateEventType.PointerClick },
			{ EventTriggerType.Drag,          PenetrateEventType.Drag },
			{ EventTriggerType.Drop,          PenetrateEventType.Drop },
			{ EventTriggerType.Scroll,        PenetrateEventType.Scroll },
			{ EventTriggerType.UpdateSelected,PenetrateEventType.UpdateSelected },
			{ EventTriggerType.Select,        PenetrateEventType.Select },
			{ EventTriggerType.Deselect,      PenetrateEventType.Deselect },
			{ EventTriggerType.Move,          PenetrateEventType.Move },
			{ EventTriggerType.InitializePotentialDrag, PenetrateEventType.InitializePotentialDrag },
			{ EventTriggerType.BeginDrag,     PenetrateEventType.BeginDrag },
			{ EventTriggerType.EndDrag,       PenetrateEventType.EndDrag },
			{ EventTriggerType.Submit,        PenetrateEventType.Submit },
			{ EventTriggerType.Cancel,        PenetrateEventType.Cancel }
		};
		
		public RectTransform rect
		{
			get
			{
				return _rect;
			}
			set
			{
				if (_rect != value)
				{
					_rect = value;
				}
			}
		}

		/// <summary>
		/// The setter pushes the value to the RectTransform through ApplySize, which ignores
		/// Vector2.zero.
		/// </summary>
		public Vector2 size
		{
			get
			{
				return _size;
			}
			set
			{
				if (_size != value)
				{
					_size = value;
					
          ApplySize();
				}
			}
		}

		public Anchor anchor
		{
			get
			{
				return _anchor;
			}
			set
			{
				if (_anchor != value)
				{
					_anchor = value;

					ApplyAnchor();
				}
			}
		}

		public Pivot pivot
		{
			get
			{
				return _pivot;
			}
			set
			{
				if (_pivot != value)
				{
					_pivot = value;
					
          ApplyPivot();			
        }
			}
		}

		public Stretch stretch
		{
			get
			{
				return _stretch;
			}
			set
			{
				if (_stretch != value)
				{
					_stretch = value;

					ApplyStretch();
				}
			}
		}
		
		/// <summary>
		/// The setter adds this rect to, or removes it from, the root raycaster; while false,
		/// IsRaycastLocationValid rejects every point.
		/// </summary>
		public bool eventReceivable
		{
			get
			{
				return _eventReceivable;
			}
			set
			{
				if (_eventReceivable != value)
				{
					_eventReceivable = value;

					ApplyRaycastee();
				}
			}
		}

		/// <summary>
		/// Needs no Apply step: the new shape is used on the next IsRaycastLocationValid call.
		/// </summary>
		public ColliderShape colliderShape
		{
			get
			{
				return _colliderShape;
			}
			set
			{
				if (_colliderShape != value)
				{
					_colliderShape = value;
				}
			}
		}
		
		public Vector2 colliderCenter
		{
			get
			{
				return _colliderCenter;
			}
			set
			{
				if (_colliderCenter != value)
				{
					_colliderCenter = value;
				}
			}
		}
		
		public Vector2 colliderSize
		{
			get
			{
				return _colliderSize;
			}
			set
			{
				if (_colliderSize != value)
				{
					_colliderSize = value;
				}
			}
		}

		/// <summary>
		/// The setter only stores the mask. Handlers are added after each perform by
		/// ApplyEventHandlerForPenetrate, and clearing a bit later does not remove a handler
		/// already added.
		/// </summary>
		public PenetrateEventType penetrateEventType
		{
			get
			{
				return _penetrateEventType;
			}
			set
			{
				if (_penetrateEventType != value)
				{
					_penetrateEventType = value;
				}
			}
		}
		
		/// <summary>
		/// RectSelectorに登録するかどうか
		/// </summary>
		public bool selectionReceivable
		{
			get
			{
				return _selectionReceivable;
			}
			set
			{
				if (_selectionReceivable != value)
				{
					_selectionReceivable = value;

					ApplySelection();
				}
			}
		}
		
		/// <summary>
		/// Changing the index re-runs ApplySelection, so the selector sees the new value while
		/// selectionReceivable is true.
		/// </summary>
		public Vector3 selectionIndex
		{
			get
			{
				return _selectionIndex;
			}
			set
			{
				if (_selectionIndex != value)
				{
					_selectionIndex= value;

					ApplySelection();
				}
			}
		}

		public EventTrigger uEventTrigger
		{
			get
			{
				return _uEventTrigger;
			}
			set
			{
				if (_uEventTrigger != value)
				{
					_uEventTrigger = value;
				}
			}
		}

		public CanvasGroup uCanvasGroup
		{
			get
			{
				return _uCanvasGroup;
			}
			set
			{
				if (_uCanvasGroup != value)
				{
					_uCanvasGroup = value;
				}
			}
		}
		
		/// <summary>
		/// ApplyAlpha reaches a CanvasGroup only after AddCanvasGroup has created one; until then
		/// the value is stored and copied in when the group is added.
		/// </summary>
		public float alpha
		{
			get
			{
				return _alpha;
			}
			set
			{
				if (_alpha != value)
				{
					_alpha = value;

					ApplyAlpha();
				}
			}
		}
		
		/// <summary>
		/// The search starts at the parent, so a Panel on this same object is never returned; the
		/// result is null for a root object.
		/// </summary>
		public Panel closestPanel
		{
			get
			{
				if (null == gameObject.transform.parent)
				{
					return null;
				}
				return gameObject.transform.parent.gameObject.GetComponentInParent<Panel>();
			}
		}

		/// <summary>
		/// The search starts at the parent, so this component is skipped and the nearest ancestor
		/// Rect is returned, or null at the root.
		/// </summary>
		public Rect closestRect
		{
			get
			{
				if (null == gameObject.transform.parent)
				{
					return null;
				}
				
				return gameObject.transform.parent.gameObject.GetComponentInParent<Rect>();
			}
		}

		/// <summary>
		/// Not serialized; filled by the first Prepare delegate.
		/// </summary>
		private RectTransform _rect        = null;

		[SerializeField]
		private Vector2 _size = Vector2.zero;

    [SerializeField]
		private Anchor _anchor             = Anchor.MiddleCenter;
    
		[SerializeField]
		private Pivot _pivot               = Pivot.MiddleCenter;
		
		[SerializeField]
		private Stretch _stretch = Stretch.None;

		[SerializeField]
		private bool _eventReceivable      = false;

		[SerializeField]
		private ColliderShape _colliderShape = ColliderShape.Default;

		[SerializeField]
		private Vector2 _colliderCenter      = Vector2.zero;

		[SerializeField]
		private Vector2 _colliderSize        = Vector2.zero;

		[SerializeField]
		private PenetrateEventType _penetrateEventType = 0;

		[SerializeField]
		private bool _selectionReceivable = false;

		[SerializeField]
		private Vector3 _selectionIndex = Vector3.zero;

		private EventTrigger _uEventTrigger = null;

		private CanvasGroup _uCanvasGroup = null;

		[SerializeField][RangeAttribute(0, 1)]
		private float _alpha = 1;
		
		/// <summary>
		/// Keeps one TriggerEvent per event type, so repeated AddEventHandler calls add listeners
		/// to a single EventTrigger entry rather than creating new entries.
		/// </summary>
		private Dictionary<EventTriggerType, EventTrigger.TriggerEvent> _triggerEventCache = new Dictionary<EventTriggerType, EventTrigger.TriggerEvent>();

		/// <summary>
		/// Records which event types already have the forwarding handler, so repeated performs do
		/// not add it twice.
		/// </summary>
		private Dictionary<EventTriggerType, bool> _hasRegisteredPenetrateEventMap = new Dictionary<EventTriggerType,bool>();
		
		public override void Awake()
		{
			base.Awake();
			
			// Runs after every perform, so bits set in penetrateEventType since the last run gain
			// their handlers.
			OnAfterPerformAsObservable().Subscribe(_ => {
				ApplyEventHandlerForPenetrate();
      });
    }
		
		# region public Methods
		/// <summary>
		/// The two delegates are added in order: the second depends on the RectTransform that the
		/// first attaches, and it reports false while rect is still null.
		/// </summary>
		public override void Prepare()
		{
			base.Prepare();
			
      onPrepareDelegateList.Add(()=> {
				rect = gameObject.AddComponentOnce<RectTransform>();
        return true;
      });

      onPrepareDelegateList.Add(()=> {
				if (null == rect)
				{
					return false;
				}

				// Anchor is applied before stretch because ApplyStretch starts from the anchors
				// ApplyAnchor set. Anchored position comes last so it uses the final anchors and
				// pivot.
				ApplyRaycastee();
				ApplySelection();
        ApplyPivot();
        ApplyAnchor();
        ApplyStretch();
          ApplySize ();
        ApplyAnchoredPosition();

				return true;
			});
		}
		
		/// <param name="eventReceivable">If set to <c>true</c> event receivable.</param>
		public void ChangeEventReceivable(bool eventReceivable)
		{
			this.eventReceivable = eventReceivable;
		}

    /// <summary>
    /// The Unit overloads match the one-argument callback shape that UniRx streams pass to
    /// Subscribe; the parameterless forms pass Unit.Default.
    /// </summary>
    public void ActivateEventReceivable()
    {
      ActivateEventReceivable(Unit.Default);
    }
    public void ActivateEventReceivable(Unit a)
    {
      ChangeEventReceivable(true);
    }

    public void DeactivateEventReceivable()
    {
      DeactivateEventReceivable(Unit.Default);
    }
    public void DeactivateEventReceivable(Unit a)
    {
      ChangeEventReceivable(false);
    }

		/// <summary>
		/// Sorts by sorting layer value, then sortingOrder, then current sibling index; lower
		/// values come first and so receive lower sibling indices.
		/// </summary>
		class RectOrderComparer : Comparer<Rect>
		{
			public override int Compare(Rect x, Rect y)
			{
				if (SortingLayer.GetLayerValueFromName(x.sortingLayerName) > SortingLayer.GetLayerValueFromName(y.sortingLayerName))
				{
					return 1;
				}
				else if (SortingLayer.GetLayerValueFromName(x.sortingLayerName) < SortingLayer.GetLayerValueFromName(y.sortingLayerName))
				{
					return -1;
				}

				if (x.sortingOrder > y.sortingOrder)
				{
					return 1;
				}
				else if (x.sortingOrder < y.sortingOrder)
				{
					return -1;
				}

				// The sibling-index tie-break keeps the existing order for equal layer and order,
				// because List.Sort is not stable.
				if (x.transform.GetSiblingIndex() > y.transform.GetSiblingIndex())
				{
					return 1;
				}
				else if (x.transform.GetSiblingIndex() < y.transform.GetSiblingIndex())
				{
					return -1;
				}

				return 0;
			}
		}
		
		/// <summary>
		/// Only children with a Rect are collected and given indices 0..n-1. For children [A(Rect),
		/// X, B(Rect)] sorted as [B, A], the result is [B, A, X], so non-Rect children end up after
		/// them.
		/// </summary>
		public virtual void SortChildren()
		{
			var count = transform.childCount;
			var rectList = new List<Rect>();
			for (var i = 0; i < count; ++i)
			{
				var child = transform.GetChild(i);
				if (child.gameObject.HasComponent<Rect>())
				{
					rectList.Add(child.gameObject.GetComponent<Rect>());
				}
			}
			rectList.Sort(new RectOrderComparer());

			var siblingCount = 0;
			foreach (var rect in rectList)
			{
				rect.transform.SetSiblingIndex(siblingCount++);
			}
		}
		
		/// <summary>
		/// Ensures an EventTrigger exists and adds one entry per event type on first use. The
		/// callback receives the data cast with "as", which is null for event data that is not
		/// PointerEventData.
		/// </summary>
		public void AddEventHandler(EventTriggerType eventTriggerType, OnPointerEventDelegate callback)
		{
			AddEventTrigger();

			if (!_triggerEventCache.ContainsKey(eventTriggerType))
			{
				_triggerEventCache[eventTriggerType] = new EventTrigger.TriggerEvent();
				uEventTrigger.triggers.Add(new EventTrigger.Entry() {
					callback = _triggerEventCache[eventTriggerType],
					eventID  = eventTriggerType,
				});
			}
			
			_triggerEventCache[eventTriggerType].AddListener(delegate (BaseEventData baseEventData) {
				callback(baseEventData as PointerEventData);
			});
		}

		// クリック貫通、スクロール貫通イベントに対応したコールバックを追加する
		private void AddEventHandlerForPenetrate(EventTriggerType eventTriggerType)
		{
			// Adds the forwarder only once per type, and only when that type's bit is set in
			// penetrateEventType.
			if (!HasRegisteredPenetrateEvent(eventTriggerType)
			    && (0 < (_eventTriggerTypePenetrateEventTypeMap[eventTriggerType] & penetrateEventType))
			    )
			{
				AddEventHandler(eventTriggerType, x => {
					RaycastToBack(eventTriggerType, x);
				});
				_hasRegisteredPenetrateEventMap[eventTriggerType] = true;
			}
		}

		private bool HasRegisteredPenetrateEvent(EventTriggerType eventTriggerType)
		{
			return _hasRegisteredPenetrateEventMap.ContainsKey(eventTriggerType) && _hasRegisteredPenetrateEventMap[eventTriggerType];
		}

		/// <summary>
		/// The point is moved into local space in three steps. This object's position is projected
		/// to the screen to get a depth. The screen point is unprojected at that depth, and the
		/// result is inverse-transformed with z forced to this object's z. eventCamera is used
		/// directly and must be non-null.
		/// </summary>
		public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
		{
			if (!eventReceivable)
			{
				return false;
			}
			
			// A scale below 0.001 on either axis counts as collapsed; such a rect has no area to
			// hit, and its inverse transform would magnify the point enormously.
			if ((Mathf.Abs(transform.lossyScale.x) < 0.001f)
			    || (Mathf.Abs(transform.lossyScale.y) < 0.001f)
			    )
			{
				return false;
			}

			Vector3 worldPoint = eventCamera.WorldToScreenPoint(transform.position);
			Vector3 worldSpaceScreenPoint = eventCamera.ScreenToWorldPoint(new Vector3(sp.x, sp.y, worldPoint.z));
			Vector3 localPoint = transform.InverseTransformPoint(new Vector3(worldSpaceScreenPoint.x, worldSpaceScreenPoint.y, transform.position.z));

			switch (colliderShape)
			{
			case ColliderShape.Default: return IsContainsScreenPointInImage(localPoint, eventCamera);
			case ColliderShape.Rectangle: return IsContainsScreenPointInRectangle(localPoint, eventCamera);
			case ColliderShape.Circle: return IsContainsScreenPointInCircle(localPoint, eventCamera);
			case ColliderShape.Ellipse: return IsContainsScreenPointInEllipse(localPoint, eventCamera);
			case ColliderShape.Custom: return IsContainsScreenPoint(localPoint, eventCamera);
			}
			return false;
		}

		/// <summary>
		/// Adds the depth of each ancestor Rect to this one, e.g. depth 2 under a parent of depth 3
		/// under a root of depth 1 gives 6.
		/// </summary>
		public float CalculateAbsoluteDepth()
		{
			if ((null == closestRect) || (closestRect == this)) {
				return depth;
			}
			else
			{
				return depth + closestRect.CalculateAbsoluteDepth();
			}
		}
		#endregion
		
		/// <summary>
		/// localPoint is measured from the pivot; adding sizeDelta × (pivot − 0.5) shifts it to the
		/// rect's centre. For a width of 100 and pivot.x 0, x − 50 must lie within ±50, so local x
		/// 0..100 passes, offset further by colliderCenter.
		/// </summary>
		protected virtual bool IsContainsScreenPointInImage(Vector3 localPoint, Camera eventCamera)
		{
			if ((Mathf.Abs(localPoint.x - colliderCenter.x + rect.sizeDelta.x * (rect.pivot.x - 0.5f)) <= rect.sizeDelta.x / 2)
				&& (Mathf.Abs(localPoint.y - colliderCenter.y + rect.sizeDelta.y * (rect.pivot.y - 0.5f)) <= rect.sizeDelta.y / 2)
				)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Uses the same centring as the image test, but with colliderSize instead of sizeDelta as
		/// the box.
		/// </summary>
		protected virtual bool IsContainsScreenPointInRectangle(Vector3 localPoint, Camera eventCamera)
		{
			if ((Mathf.Abs(localPoint.x - colliderCenter.x + colliderSize.x * (rect.pivot.x - 0.5f)) <= colliderSize.x / 2)
				&& (Mathf.Abs(localPoint.y - colliderCenter.y + colliderSize.y * (rect.pivot.y - 0.5f)) <= colliderSize.y / 2)
				)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// colliderSize.x is the radius, compared against the full distance. The centre shift uses
		/// colliderSize.x on both axes, scaled by lossyScale over the root panel's localScale.
		/// </summary>
		protected virtual bool IsContainsScreenPointInCircle(Vector3 localPoint, Camera eventCamera)
		{
			if (Vector2.Distance(new Vector2(colliderCenter.x - colliderSize.x * (rect.pivot.x - 0.5f) * transform.lossyScale.x / Root.currentRoot.rootPanel.transform.localScale.x,
			                                 colliderCenter.y - colliderSize.x * (rect.pivot.y - 0.5f) * transform.lossyScale.y / Root.currentRoot.rootPanel.transform.localScale.y), localPoint) <= colliderSize.x)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// a and b are the semi-axes. The test x²b² + y²a² ≤ a²b² is the ellipse equation
		/// multiplied through, so no division is needed. Example: a = 4, b = 2, point (2, 1) gives
		/// 4·4 + 1·16 = 32 ≤ 64, inside.
		/// </summary>
		protected virtual bool IsContainsScreenPointInEllipse(Vector3 localPoint, Camera eventCamera)
		{
			var targetPoint = new Vector2(localPoint.x - (colliderCenter.x - colliderSize.x * (rect.pivot.x - 0.5f) * transform.lossyScale.x / Root.currentRoot.rootPanel.transform.localScale.x),
			                              localPoint.y - (colliderCenter.y - colliderSize.y * (rect.pivot.y - 0.5f) * transform.lossyScale.y / Root.currentRoot.rootPanel.transform.localScale.y));
			
			var a = colliderSize.x;
			var b = colliderSize.y;
			if (Mathf.Pow(targetPoint.x, 2) * Mathf.Pow(b, 2) + Mathf.Pow(targetPoint.y, 2) * Mathf.Pow(a, 2) <= Mathf.Pow(a, 2) * Mathf.Pow(b, 2))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Receives the local point with z dropped by the Vector3-to-Vector2 conversion; subclasses
		/// override this for the Custom shape.
		/// </summary>
		protected virtual bool IsContainsScreenPoint(Vector2 sp, Camera eventCamera)
		{
			return false;
		}

		# region Apply Methods
		/// <summary>
		/// Moving a receivable rect during play re-sorts the raycaster's list, since that order
		/// decides which rect counts as behind another.
		/// </summary>
		protected internal override void ApplyPosition()
		{
			base.ApplyPosition();
			
			if (Application.isPlaying && eventReceivable)
			{
				Root.currentRoot.rectRaycaster.SortRaycastee();
			}
		}

		/// <summary>
		/// Registration happens only in play mode; in the editor the flag is just stored.
		/// </summary>
		protected internal virtual void ApplyRaycastee()
		{
			if (!Application.isPlaying)
			{
				return;
			}
			
			if (eventReceivable)
			{
				Root.currentRoot.rectRaycaster.AddRaycastee(this);
			}
			else
			{
				Root.currentRoot.rectRaycaster.RemoveRaycastee(this);
			}
		}
		
		protected internal virtual void ApplySelection()
		{
			if (!Application.isPlaying)
			{
				return;
			}

			if (selectionReceivable)
			{
				Root.currentRoot.rectSelector.AddTarget(this);
			}
			else
			{
				Root.currentRoot.rectSelector.RemoveTarget(this);
			}
		}

		/// <summary>
		/// Depth goes into local z with its sign flipped, e.g. depth 3 gives z = −3, while x and y
		/// keep what anchoredPosition produced.
		/// </summary>
		protected internal virtual void ApplyAnchoredPosition()
		{
			if (null != rect)
			{
				rect.anchoredPosition = position;
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -depth);
			}
		}

		/// <summary>
		/// A zero size means the current sizeDelta is left unchanged.
		/// </summary>
		protected internal virtual void ApplySize()
		{
			if (null != rect
				&& (Vector2.zero != size)
				)
			{
				rect.sizeDelta = size;
			}
		}
    
		protected internal virtual void ApplyPivot()
		{
			if (null != rect)
			{
				rect.pivot = CalculateRelativePosition((int)pivot);
			}
		}

		protected internal virtual void ApplyAnchor()
		{
			if (null != rect)
			{
				rect.anchorMax = rect.anchorMin = CalculateRelativePosition((int)anchor);
			}
		}

		/// <summary>
		/// For each flagged axis, the anchors spread to 0..1 and the offsets are zeroed so the rect
		/// fills its parent on that axis. An unflagged axis keeps ApplyAnchor's point anchor, e.g.
		/// Horizontal with MiddleCenter gives anchorMin (0, 0.5) and anchorMax (1, 0.5).
		/// </summary>
		protected internal virtual void ApplyStretch()
		{
			if (null != rect)
			{
				var anchorMax = rect.anchorMax;
				var anchorMin = rect.anchorMin;

				if (0 < ((int)stretch & (int)Stretch.Horizontal))
				{
					anchorMax.x = 1;
					anchorMin.x = 0;
				}

				if (0 < ((int)stretch & (int)Stretch.Vertical))
				{
					anchorMax.y = 1;
					anchorMin.y = 0;
				}

				rect.anchorMax = anchorMax;
				rect.anchorMin = anchorMin;

				// Offsets are read only after the anchors are written, because RectTransform
				// offsets are measured relative to the anchors.
				var max = rect.offsetMax;
				var min = rect.offsetMin;

				if (0 < ((int)stretch & (int)Stretch.Horizontal))
				{
					max.x = 0;
					min.x = 0;
				}

				if (0 < ((int)stretch & (int)Stretch.Vertical))
				{
					max.y = 0;
					min.y = 0;
				}

				rect.offsetMax = max;
				rect.offsetMin = min;
			}
		}
		
		protected internal virtual void ApplyAlpha()
		{
			if (null != _uCanvasGroup)
			{
				_uCanvasGroup.alpha = alpha;
			}
		}

		/// <summary>
		/// Walks every mapped type; AddEventHandlerForPenetrate filters by mask and by previous
		/// registration.
		/// </summary>
		protected internal virtual void ApplyEventHandlerForPenetrate()
		{
			foreach (var eventTriggerType in _eventTriggerTypePenetrateEventTypeMap.Keys)
			{
				AddEventHandlerForPenetrate(eventTriggerType);
			}
		}
		#endregion
		
		#region protected Methods
		/// <summary>
		/// Checks once per frame until the RectTransform exists and the parent carries a Rect. The
		/// parent is read again after ChangeParentIfNeeded, so the siblings sorted are those under
		/// the possibly new parent; base sorting runs last.
		/// </summary>
		protected override IEnumerator ApplySortingCoroutine()
		{
			while ((null == rect)
			       || (null == transform.parent)
			       || (null == transform.parent.gameObject)
			       || (!transform.parent.gameObject.HasComponent<Rect>())			// 親Rcect出ない場合も上限でwaitしてしまうが、親が非アクティブ時などに発生する
			       )
			{
				yield return null;
			}


			ChangeParentIfNeeded();

			transform.parent.gameObject.GetComponent<Rect>().SortChildren();

			yield return StartCoroutine(base.ApplySortingCoroutine());
		}
		
		# region Add Components Methods
		/// <summary>
		/// Copies the current alpha into the group and stores it in uCanvasGroup, so later alpha
		/// changes reach it through ApplyAlpha.
		/// </summary>
		protected CanvasGroup AddCanvasGroup(bool interactable = true, bool blocksRaycasts = true, bool ignoreParentGroups = false)
		{
			var result = gameObject.AddComponentOnce<CanvasGroup>();
			result.alpha    = alpha;
			result.interactable = interactable;
			result.blocksRaycasts = blocksRaycasts;
			result.ignoreParentGroups = ignoreParentGroups;

			uCanvasGroup = result;

			return result;
		}
		
		/// <summary>
		/// Stores the component in uEventTrigger, where AddEventHandler appends its entries.
		/// </summary>
		protected EventTrigger AddEventTrigger()
		{
			var result = gameObject.AddComponentOnce<EventTrigger>();
			
			uEventTrigger = result;
		
			return result;
		}
		#endregion

		/// <summary>
		/// An explicit layer name is returned as is. "Inherit" is resolved recursively through Rect
		/// parents, ending at "Default" when no Rect parent exists. The recursive call passes no
		/// candidate, so each ancestor uses its own transform parent. The resolved name is stored
		/// in _sortingLayerName.
		/// </summary>
		protected override string DeterminateSortingLayerName(GameObject candidateParent = null)
		{
			if (sortingLayerName != "Inherit")
			{
				return sortingLayerName;
			}

			if (null == candidateParent
			    && (null != transform.parent)
			    )
			{
				candidateParent = transform.parent.gameObject;
			}

			var determinedSortingLayerName = this.sortingLayerName;

			if ((null != candidateParent)
			    && candidateParent.HasComponent<Rect>()
			    )
			{
				determinedSortingLayerName = candidateParent.GetComponent<Rect>().DeterminateSortingLayerName();
			}
			else
			{
				determinedSortingLayerName = "Default";
			}
			
			_sortingLayerName = determinedSortingLayerName;
			return determinedSortingLayerName;
		}

		/// <param name="candidateParent">候補親GameObject</param>
		/// <returns>親GameObject</returns>
		protected override GameObject DeterminateParentGameObject(GameObject candidateParent)
		{
			if (candidateParent.HasComponent<Rect>())
			{
				var candidateRect = candidateParent.GetComponent<Rect>();
				if (null == candidateRect.closestPanel)
				{
					throw new ZennoVikException("Closest Panel does not exists.");
				}

				if ((null != candidateRect as Panel)
						&& (candidateRect._sortingLayerName == DeterminateSortingLayerName(candidateParent))
				    )
				{
					return candidateRect.gameObject;
				}
				else if (candidateRect.closestPanel.sortingLayerName != DeterminateSortingLayerName(candidateParent))
				{
					for (var index = 0; index < candidateParent.transform.childCount; index++)
					{
						var child = candidateParent.transform.GetChild(index);

						if ((null != child)
						    && (null != child.gameObject)
						    && child.gameObject.HasComponent<Panel>()
						    && child.gameObject.GetComponent<Panel>().sortingLayerName == DeterminateSortingLayerName(candidateParent)
						    )
						{
							return child.gameObject;
						}
					}

					var parentGameObject = Panel.CreatePanel(candidateParent, DeterminateSortingLayerName(candidateParent));
					return parentGameObject;
				}
			}

			return base.DeterminateParentGameObject(candidateParent);
		}

		/// <summary>
		/// Acts only when the nearest Panel's layer differs from this rect's resolved layer;
		/// otherwise the hierarchy is left as is.
		/// </summary>
		private void ChangeParentIfNeeded()
		{
			if ((null != transform.parent)
			    && (null != closestPanel)
			    && (closestPanel.sortingLayerName != DeterminateSortingLayerName(null))
			    )
			{
				// Panel配下かつRootCanvasでもContainerでもない場合
				if (transform.parent.gameObject.HasComponent<Panel>()
				    && (!transform.parent.gameObject.GetComponent<Canvas>().isRootCanvas)
				    && !transform.parent.gameObject.HasComponent<Container>()
				    )
				{
					var panel = closestPanel;

					// Lateで親直下に生成されたCanvasを自信の親キャンバスとしているパターン
					if (panel.gameObject.transform.childCount == 1)
					{
						if ((null != panel.closestPanel)
	           && (panel.closestPanel.sortingLayerName == DeterminateSortingLayerName(null))
						    )
						{
							// Moves this rect out to the panel's parent and destroys the panel;
							// Unity's Destroy takes effect at the end of the frame.
							transform.SetParent(panel.gameObject.transform.parent, false);
							GameObject.Destroy(panel.gameObject);
						}
						else
						{
							// Otherwise the single-child panel is kept but switched to this rect's
							// layer and renamed after it.
							panel.sortingLayerName = DeterminateSortingLayerName(null);
							panel.gameObject.name = "Canvas{0}".Sprintf(DeterminateSortingLayerName(null));
						}
					}
					// それ以外は直接の親より容認可能なCanvasにRect移動
					else
					{
						transform.SetParent(DeterminateParentTransform(transform.parent.gameObject), false);
					}
				}
				else
				{
					transform.SetParent(DeterminateParentTransform(transform.parent.gameObject), false);
				}
			}
		}

		/// <summary>
		/// Sets this object as the current raycast target, then walks a copy of the raycaster's
		/// cached list. It skips entries up to and including this rect, and sends the event only to
		/// the first later entry that CheckRaycast accepts. The copy lets handlers change the
		/// raycaster's list without breaking the foreach.
		/// </summary>
		private void RaycastToBack(EventTriggerType eventTriggerType, PointerEventData eventData)
		{
			var stackedRaycasteeList = new List<RaycastResult>();
			EventSystem.current.RaycastAll(eventData, stackedRaycasteeList);

			var raycastResult = eventData.pointerCurrentRaycast;
			raycastResult.gameObject = gameObject;
			eventData.pointerCurrentRaycast = raycastResult;
			
			// isTarget stays true until this rect is found in the list; only entries after it are
			// checked.
			var isTarget = true;
			var cachedRaycasteeList = new List<Rect>(Root.currentRoot.rectRaycaster.cachedRaycasteeList);
			foreach (var raycastee in cachedRaycasteeList)
			{
				if (raycastee == this)
				{
					isTarget = false;
					continue;
				}

				if (isTarget)
				{
					continue;
				}
				
				if (Root.currentRoot.rectRaycaster.CheckRaycast(raycastee, eventData))
				{
					raycastee.gameObject.InvokeEventSystemHandler(eventTriggerType, eventData);
					break;
				}
			}
		}
		
		/// <summary>
		/// The bits are tested in order, so each later matching bit overrides an earlier one, and
		/// value 0 yields (0, 0). Example: MiddleRight = 2|32 = 34 gives (1, 0.5).
		/// </summary>
		private Vector2 CalculateRelativePosition(int value)
		{
			float x = 0;
			float y = 0;

			if (0 < (value & (int)RelativePosition.Top))
			{
				y = 1;
			}
			if (0 < (value & (int)RelativePosition.Middle))
			{
				y = 0.5f;
			}
			if (0 < (value & (int)RelativePosition.Bottom))
			{
				y = 0;
			}

			if (0 < (value & (int)RelativePosition.Left))
			{
				x = 0;
			}
			if (0 < (value & (int)RelativePosition.Center))
			{
				x = 0.5f;
			}
			if (0 < (value & (int)RelativePosition.Right))
			{
				x = 1;
			}

			return new Vector2(x, y);
		}
		#endregion

    /// <summary>
    /// Hands this rect to the shared tween utility and returns the tween it creates.
    /// </summary>
    public ZennoVik.Tweens.Base AlphaTo(float alpha, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
    {
      return ZennoVik.Utilities.Tween.AlphaTo(this, alpha, duration, easeType, loopType);
    }

    /// <summary>
    /// FadeIn targets alpha 1.0 and FadeOut targets 0.0; only FadeIn has a default duration.
    /// </summary>
    public ZennoVik.Tweens.Base FadeIn(float duration = 0.5f, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
    {
      return ZennoVik.Utilities.Tween.FadeIn(this, 1.0f, duration, easeType, loopType);
    }

    public ZennoVik.Tweens.Base FadeOut(float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
    {
      return ZennoVik.Utilities.Tween.FadeOut(this, 0.0f, duration, easeType, loopType);
    }
  }
}
