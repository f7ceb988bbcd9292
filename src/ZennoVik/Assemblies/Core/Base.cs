/*
 * Keeps an assembly's position, scale, rotation, depth and sorting in serialized fields, and each
 * setter pushes a new value out only when it differs from the stored one. Prepare queues one push
 * of all of them, so values set before preparation also arrive. Sorting goes through a coroutine
 * that subclasses override; the base coroutine does nothing. Instantiate builds children and lets
 * the child's own type pick its parent through the Determinate hooks. The Move, Scale and Rotate
 * helpers turn relative or partial targets into absolute ones from the cached fields and hand them
 * to Utilities.Tween.
 */
using System.Collections;
using UnityEngine;
using ZennoVik.Libraries;
using ZennoVik.Tweens;

namespace ZennoVik.Assemblies.Core
{
	/// <summary>
	/// Assembly base: the transform, sorting and hierarchy part on top of the lifecycle in
	/// ZennoVik.Assemblies.Base. position, scale and rotation are kept here and written to the
	/// transform when they change (a RectTransform gets position as its anchoredPosition, with
	/// z = -depth). Children are made with Instantiate&lt;T&gt;, and the tween helpers start the
	/// ZennoVik.Utilities.Tween components on this assembly.
	/// </summary>
	public class Base : ZennoVik.Assemblies.Base
	{
		/// <summary>
		/// For a RectTransform only x and y are used, because anchoredPosition is two-dimensional;
		/// the local z comes from depth instead.
		/// </summary>
		[SerializeField]
		private Vector3 _position = Vector3.zero;
		[SerializeField]
		private Vector3 _scale = Vector3.one;
		[SerializeField]
		private Vector3 _rotation = Vector3.zero;
		/// <summary>
		/// Read only by the RectTransform branch of ApplyPosition; a plain Transform ignores it.
		/// </summary>
		[SerializeField]
		private float _depth = 0;
		[SerializeField]
		protected int _sortingOrder = 0;
		[SerializeField, SortingLayerName]
		protected string _sortingLayerName = "Inherit";

		public Vector3 position {
			get { return _position; }
			set {
				// Unity's Vector3 inequality is approximate, so a change too small to register is
				// neither stored nor applied.
				if (_position != value) {
					_position = value;
					ApplyPosition();
				}
			}
		}

		public Vector3 scale {
			get { return _scale; }
			set {
				if (_scale != value) {
					_scale = value;
					ApplyScale();
				}
			}
		}

		/// <summary>Euler angles in degrees.</summary>
		public Vector3 rotation {
			get { return _rotation; }
			set {
				if (_rotation != value) {
					_rotation = value;
					// Written straight to the transform rather than through a virtual Apply
					// method, so a subclass cannot change how rotation is applied.
					transform.localEulerAngles = _rotation;
				}
			}
		}

		/// <summary>Distance toward the camera; a Rect stands at local z = -depth.</summary>
		public float depth {
			get { return _depth; }
			set {
				// A depth change re-runs ApplyPosition so that a rect's local z follows it.
				if (_depth != value) {
					_depth = value;
					ApplyPosition();
				}
			}
		}

		public int sortingOrder {
			get { return _sortingOrder; }
			set {
				if (_sortingOrder != value) {
					_sortingOrder = value;
					ApplySorting();
				}
			}
		}

		/// <summary>"Inherit" (the default) takes the layer of the closest parent.</summary>
		public virtual string sortingLayerName {
			get { return _sortingLayerName; }
			set {
				if (_sortingLayerName != value) {
					_sortingLayerName = value;
					ApplySorting();
				}
			}
		}

		/// <summary>The loaded resource this assembly shows (set by ResourceLoader).</summary>
		public ResourceInformation resourceInformation { get; set; }

		public override void Prepare()
		{
			base.Prepare();

			// The setters act only on change, so serialized or default values would otherwise
			// never reach the transform. This delegate pushes them all once, in the order scale,
			// rotation, position, sorting.
			onPrepareDelegateList.Add(() => {
				ApplyScale();
				transform.localEulerAngles = rotation;
				ApplyPosition();
				ApplySorting();
				return true;
			});
		}

		/// <summary>The closest assembly above this one, or null.</summary>
		public Base GetParent()
		{
			return GetParent<Base>();
		}

		public T GetParent<T>() where T : Component
		{
			// The search starts at the parent, so this object's own components are never returned;
			// at a hierarchy root the result is null.
			return (null == transform.parent) ? null : transform.parent.GetComponentInParent<T>();
		}

		public bool HasParent<T>() where T : Component
		{
			return null != GetParent<T>();
		}

		public T Instantiate<T>(System.Action<T> onInstantiated = null, GameObject prefab = null) where T : Base
		{
			// Passes typeof(T), so the component added is exactly T.
			return Instantiate<T>(typeof(T), onInstantiated, prefab);
		}

		/// <summary>
		/// Makes a child assembly of type t: a copy of prefab, else of the prefab at
		/// DeterminatePrefabPathForChild(t), else a blank GameObject; the component is added (its
		/// Awake runs), the child is put under the parent the child's type determines, and
		/// onInstantiated gets it before its Start.
		/// </summary>
		public T Instantiate<T>(System.Type t, System.Action<T> onInstantiated, GameObject prefab) where T : Base
		{
			if (null == prefab) {
				// Resources.Load gives null when no prefab exists at the path, which falls through
				// to a blank GameObject below.
				prefab = UnityEngine.Resources.Load<GameObject>(DeterminatePrefabPathForChild(t));
			}
			GameObject go = (null != prefab) ? (GameObject)UnityEngine.Object.Instantiate(prefab) : new GameObject();
			// The short type name replaces the clone name, so Player.Find can match the child by
			// its class name, e.g. "Panel".
			go.name = t.Name;
			// The child starts on this object's layer, so cameras that cull by layer treat it like
			// its creator.
			go.layer = gameObject.layer;

			// A prefab that already carries the component keeps it instead of gaining a second
			// one. t may be a subclass of T, as when a base type is requested with a concrete t.
			T child = (go.GetComponent(t) ?? go.AddComponent(t)) as T;
			// The child's own DeterminateParentTransform chooses the parent, so a child type can
			// place itself somewhere other than under its creator; false keeps the prefab's local
			// transform values.
			go.transform.SetParent(child.DeterminateParentTransform(gameObject), false);

			if (null != onInstantiated) {
				onInstantiated(child);
			}
			return child;
		}

		protected internal virtual void ApplyPosition()
		{
			var rectTransform = GetComponent<RectTransform>();
			// Example: position (100, 50, 7) with depth 3 gives anchoredPosition (100, 50) and
			// local z -3, and the 7 is dropped. Without a RectTransform the whole position becomes
			// localPosition and depth is unused.
			if (null != rectTransform) {
				rectTransform.anchoredPosition = position;
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -depth);
			} else {
				transform.localPosition = position;
			}
		}

		protected internal virtual void ApplyScale()
		{
			transform.localScale = scale;
		}

		/// <summary>Sorting is applied by ApplySortingCoroutine, which waits for what it needs.</summary>
		protected internal virtual void ApplySorting()
		{
			// Unity cannot start a coroutine on an inactive object, so a sorting change made while
			// inactive is stored but not applied by this call.
			if (gameObject.activeInHierarchy) {
				StartCoroutine(ApplySortingCoroutine());
			}
		}

		protected virtual IEnumerator ApplySortingCoroutine()
		{
			// The base class has nothing to sort, so it ends at once.
			yield break;
		}

		protected virtual string DeterminateSortingLayerName(GameObject candidateParent = null)
		{
			// Returns the stored name unchanged, "Inherit" included; candidateParent is unused
			// here.
			return sortingLayerName;
		}

		protected virtual GameObject DeterminateParentGameObject(GameObject candidateParent)
		{
			// By default a child goes under the GameObject that created it.
			return candidateParent;
		}

		protected virtual Transform DeterminateParentTransform(GameObject candidateParent)
		{
			// A subclass that overrides only DeterminateParentGameObject still gets its transform
			// through this.
			return DeterminateParentGameObject(candidateParent).transform;
		}

		/// <summary>Resources path of a child's prefab: its full type name as a path, e.g. "Assemblies/Cake/Root".</summary>
		protected virtual string DeterminatePrefabPathForChild(System.Type t)
		{
			// A nested type maps its '+' to a folder too: A.B+C loads from "A/B/C".
			return t.FullName.Replace('.', '/').Replace('+', '/');
		}

		// Tweens: each returns the tween component, or null when this assembly is inactive.

		public ZennoVik.Tweens.Base Tween(float duration, Value.OnUpdateTweenValueDelegate callback, bool isReverse = false, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.Value(this, duration, callback, isReverse, easeType, loopType);
		}

		public ZennoVik.Tweens.Base Move(Vector3 from, Vector3 to, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			// Setting position first applies it at once, so the tween starts from the given point
			// rather than the current one.
			position = from;
			return MoveTo(to, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base MoveTo(float x, float y, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			// Keeps the current z.
			return MoveTo(x, y, position.z, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base MoveTo(float x, float y, float z, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.MoveTo(this, x, y, z, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base MoveTo(Vector3 to, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return MoveTo(to.x, to.y, to.z, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base MoveToX(float x, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.MoveToX(this, x, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base MoveToY(float y, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.MoveToY(this, y, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base MoveToZ(float z, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.MoveToZ(this, z, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base MoveBy(float deltaX, float deltaY, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return MoveBy(deltaX, deltaY, 0, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base MoveBy(float deltaX, float deltaY, float deltaZ, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			// The target is computed from position at call time: from (100, 20, 0), MoveBy(50,
			// -20, 0.5f) tweens toward (150, 0, 0).
			return MoveTo(position.x + deltaX, position.y + deltaY, position.z + deltaZ, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base MoveBy(Vector3 delta, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return MoveBy(delta.x, delta.y, delta.z, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base MoveByX(float deltaX, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			// Target x is the current x plus deltaX; y and z are left to Utilities.Tween.MoveToX.
			return MoveToX(position.x + deltaX, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base MoveByY(float deltaY, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return MoveToY(position.y + deltaY, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base MoveByZ(float deltaZ, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return MoveToZ(position.z + deltaZ, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base CircleMove(float radius, float duration, bool isClockwise = true, LoopType loopType = LoopType.loop)
		{
			// Equal radii give a circle; unlike the other helpers, the default loop type here is
			// loop.
			return CircleMove(radius, radius, duration, isClockwise, loopType);
		}

		public ZennoVik.Tweens.Base CircleMove(float radiusX, float radiusY, float duration, bool isClockwise = true, LoopType loopType = LoopType.loop)
		{
			return Utilities.Tween.CircleMove(this, radiusX, radiusY, duration, isClockwise, loopType);
		}

		public ZennoVik.Tweens.Base ScaleTo(float x, float y, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			// Keeps the current z scale.
			return ScaleTo(x, y, scale.z, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base ScaleTo(float x, float y, float z, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.ScaleTo(this, x, y, z, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base ScaleTo(Vector3 to, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return ScaleTo(to.x, to.y, to.z, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base ScaleToX(float x, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.ScaleToX(this, x, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base ScaleToY(float y, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.ScaleToY(this, y, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base ScaleToZ(float z, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.ScaleToZ(this, z, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base ScaleBy(float ratioX, float ratioY, float ratioZ, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.ScaleBy(this, ratioX, ratioY, ratioZ, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base ScaleBy(Vector3 ratio, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return ScaleBy(ratio.x, ratio.y, ratio.z, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base ScaleByX(float ratio, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.ScaleByX(this, ratio, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base ScaleByY(float ratio, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.ScaleByY(this, ratio, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base ScaleByZ(float ratio, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.ScaleByZ(this, ratio, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base RotateToX(float angle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.RotateToX(this, angle, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base RotateToY(float angle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.RotateToY(this, angle, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base RotateToZ(float angle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return Utilities.Tween.RotateToZ(this, angle, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base RotateByX(float deltaAngle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			// The start angle is the cached rotation property, not transform.localEulerAngles;
			// e.g. rotation.x of 30 with deltaAngle 90 targets 120.
			return RotateToX(rotation.x + deltaAngle, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base RotateByY(float deltaAngle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return RotateToY(rotation.y + deltaAngle, duration, easeType, loopType);
		}

		public ZennoVik.Tweens.Base RotateByZ(float deltaAngle, float duration, EaseType easeType = EaseType.linear, LoopType loopType = LoopType.none)
		{
			return RotateToZ(rotation.z + deltaAngle, duration, easeType, loopType);
		}
	}
}
