/*
 * Tween component that fades the alpha of the assembly on its GameObject. Awake rejects anything
 * that is not a Rect, sets up a float tween whose start and end are the current alpha, and routes
 * iTween's update and complete calls to the two handlers below. Callers set the target and call
 * the inherited Run.
 */
namespace ZennoVik.Tweens {
	using UnityEngine;

	[AddComponentMenu("ZennoVik/Tween/Alpha")]
	public class Alpha : Base {

		public Alpha () : base () {
		}

		public float from {
			get { return floatFrom; }
			set { floatFrom = value; }
		}

		public float to {
			get { return floatTo; }
			set { floatTo = value; }
		}

		public void Awake() {
			if (!(assembly is ZennoVik.Assemblies.Core.Rect)) {
				global::Debug.LogError(StringExtension.Sprintf("the Assembly `{0}` is not instance of `ZennoVik.Assemblies.Core.Rect`.", assembly.name));
				// errorなので停止したい
				Destroy(this);
				return;
			}
			// A Rect that is not a Graphic only draws a warning when it has no CanvasGroup; setup
			// still goes on.
			if (!(assembly is ZennoVik.Assemblies.Core.Graphic)) {
				if (null == ((ZennoVik.Assemblies.Core.Rect)assembly).uCanvasGroup) {
					global::Debug.LogWarning(StringExtension.Sprintf("the Assembly `{0}` is not instance of `ZennoVik.Assemblies.Core.Graphic`, although doest not attached `UnityEngine.CanvasGroup`.", assembly.name));
				}
			}

			// The instance ID becomes the iTween name, so StopByID stops exactly this tween.
			this.ID = this.GetInstanceID().ToString();
			this.valueType = ValueType.Float;
			if (assembly is ZennoVik.Assemblies.Core.Rect) {
				// Both ends start at the current alpha, so running without setting `to` makes no
				// visible change.
				this.from = ((ZennoVik.Assemblies.Core.Rect)assembly).alpha;
				this.to = ((ZennoVik.Assemblies.Core.Rect)assembly).alpha;
			}
			// The boxed value is cast to float, which matches the Float value type set above.
			this.onUpdateITweenCallback = delegate(object value) {this.OnUpdateTweenAlpha((float)value);};
			this.onCompleteITweenCallback = delegate {this.OnCompleteTweenAlpha();};
		}

		public void OnUpdateTweenAlpha(float value) {
			if (assembly is ZennoVik.Assemblies.Core.Rect) {
				((ZennoVik.Assemblies.Core.Rect)assembly).alpha = value;
			}

			if (onUpdateCallback != null) {
				onUpdateCallback();
			}
		}

		public void OnCompleteTweenAlpha() {
			base.OnCompleteTween();
		}
	}
}
