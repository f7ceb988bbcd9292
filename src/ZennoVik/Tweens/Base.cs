/*
 * Abstract MonoBehaviour base for tweens driven by iTween. Subclasses pick valueType, fill the
 * matching from/to fields and may supply delegate callbacks; Run starts the _Run coroutine, which
 * waits out the delay, packs time, ease, loop, callbacks, range and name into a Hashtable and
 * calls iTween.ValueTo on this GameObject. On completion OnCompleteTween fires the user callback
 * and, for a non-looping tween with destroyOnComplete, stops the named iTween and destroys the
 * component.
 */
namespace ZennoVik.Tweens {
	using UnityEngine;
	using System.Collections;
	using ZennoVik;
	using ZennoVik.Utilities;

	public abstract class Base : MonoBehaviour {

		private ZennoVik.Assemblies.Core.Base _assembly;
		public ZennoVik.Assemblies.Core.Base assembly {
			get {
				// Looked up lazily on the same GameObject and cached once found; a null result is
				// looked up again on the next access.
				if (null == _assembly) {
					_assembly = base.gameObject.GetComponent<ZennoVik.Assemblies.Core.Base> ();
				}
				return _assembly;
			}
			set { if (_assembly != value) { _assembly = value; } }
		}

		public ValueType valueType;

		public float duration = 1f;
		public float delay;
		public EaseType easeType = EaseType.linear;
		public LoopType loopType = LoopType.none;

		/// <summary>
		/// The name strings are passed to iTween only when the matching delegate is null; empty
		/// names fall back to a built-in name.
		/// </summary>
		public string onUpdateCallbackName = string.Empty;
		public OnUpdateCallback onUpdateCallback;
		public OnCompleteCallback onCompleteCallback;
		public string onCompleteCallbackName = string.Empty;
		public bool destroyOnComplete = true;

		/// <summary>
		/// Delegates take precedence over the callback names in _Run.
		/// </summary>
		public iTween.OnUpdateTween onUpdateITweenCallback;
		public iTween.OnCompleteTween onCompleteITweenCallback;

		public string ID;

		protected float floatFrom;
		protected float floatTo;
		protected Color colorFrom;
		protected Color colorTo;
		protected Vector3 vector3From;
		protected Vector3 vector3To;
		protected Vector2 vector2From;
		protected Vector2 vector2To;
		protected GameObject go;

		public virtual void OnUpdateTweenFloat(float value) {
		}

		public virtual void OnUpdateTweenVector3(Vector3 value) {
		}

		public virtual void OnCompleteTween() {
			if (onCompleteCallback != null) {
				onCompleteCallback();
			}

			// With any loopType other than none the component is kept.
			if (loopType == LoopType.none) {
				if (destroyOnComplete) {
					// The ID check means StopByID cannot throw here.
					if (!string.IsNullOrEmpty (this.ID)) {
						this.StopByID ();
					}
					Destroy (this);
				}
			}
		}

		/// <summary>
		/// Throws ZennoVikException when ID is null or empty, and stops the named iTween on the
		/// assembly's GameObject.
		/// </summary>
		public void StopByID() {
			if (string.IsNullOrEmpty(this.ID)) {
				throw new ZennoVikException ("'ID' property is not set.");
			}
			if (null != assembly && null != assembly.gameObject) {
				iTween.StopByName (assembly.gameObject, this.ID);
			}
		}

		public void Run() {
			// Started by name, so it can also be stopped by the name "_Run".
			StartCoroutine ("_Run");
		}

		protected string CreateOnUpdateCallbackName() {
			if (!string.IsNullOrEmpty(this.onUpdateCallbackName)) {
				return this.onUpdateCallbackName;
			}
			// For Alpha this yields "OnUpdateTweenAlpha", the same name as its handler.
			return "OnUpdateTween" + GetType ().Name;
		}

		protected string CreateOnCompleteCallbackName() {
			if (!string.IsNullOrEmpty(this.onCompleteCallbackName)) {
				return this.onCompleteCallbackName;
			}
			return "OnCompleteTween" + GetType ().Name;
		}

		protected IEnumerator _Run() {
			// A delay of zero or less skips the wait, so the tween starts in the same frame.
			if (0f < this.delay) {
				yield return new WaitForSeconds (this.delay);
			}

			var iTweenHash = new Hashtable ();
			iTweenHash.Add ("time", this.duration);
			// The casts require EaseType and LoopType to share numeric values with iTween's enums.
			iTweenHash.Add ("easetype", (iTween.EaseType)this.easeType);
			iTweenHash.Add ("looptype", (iTween.LoopType)this.loopType);
			if (this.onUpdateITweenCallback != null) {
				iTweenHash.Add ("onupdate", this.onUpdateITweenCallback);
			}
			else {
				iTweenHash.Add ("onupdate", this.CreateOnUpdateCallbackName ());
			}
			if (this.onCompleteITweenCallback != null) {
				iTweenHash.Add ("oncomplete", this.onCompleteITweenCallback);
			}
			else {
				iTweenHash.Add ("oncomplete", this.CreateOnCompleteCallbackName ());
			}
			// Only the pair matching valueType is sent.
			switch (this.valueType) {
			case ValueType.Float:
				iTweenHash.Add ("from", this.floatFrom);
				iTweenHash.Add ("to", this.floatTo);
				break;
			case ValueType.Color:
				iTweenHash.Add ("from", this.colorFrom);
				iTweenHash.Add ("to", this.colorTo);
				break;
			case ValueType.Vector2:
				iTweenHash.Add ("from", this.vector2From);
				iTweenHash.Add ("to", this.vector2To);
				break;
			case ValueType.Vector3:
				iTweenHash.Add ("from", this.vector3From);
				iTweenHash.Add ("to", this.vector3To);
				break;
			}
			// A null ID adds no name, while an empty string is still added.
			if (null != this.ID) {
				iTweenHash.Add ("name", this.ID);
			}
			iTween.ValueTo (this.gameObject, iTweenHash);
		}
	}
}
