/*
 * Tweens only the x scale factor. It writes to the assembly's scale when an assembly is set, and
 * to the GameObject's local scale otherwise. Awake seeds both endpoints from the current x scale.
 * OnUpdateTweenScaleX rebuilds the full scale vector on each step.
 */
namespace ZennoVik.Tweens {
	using UnityEngine;
	using System;
	
	[AddComponentMenu("ZennoVik/Tween/ScaleX")]
	public class ScaleX : Base {
		
		#region public
		new public float from {
			get { return floatFrom; }
			set { floatFrom = value; }
		}
		
		new public float to {
			get { return floatTo; }
			set { floatTo = value; }
		}
		
		new public void Awake () {
			this.ID = this.GetInstanceID().ToString();
			this.valueType = ValueType.Float;
			
			this.from = (null == this.assembly) ? this.gameObject.transform.localScale.x : this.assembly.scale.x;
			this.to = (null == this.assembly) ? this.gameObject.transform.localScale.x : this.assembly.scale.x;
			
			this.onUpdateITweenCallback = (object value) => {
				OnUpdateTweenScaleX((float)value);
			};
			this.onCompleteITweenCallback = () => {
				OnCompleteTweenScaleX();
			};

		}
		
		//onUpdateTween
		new public void OnUpdateTweenScaleX(float value) {
			// In both branches y and z come from this GameObject's local scale, not from the
			// assembly. For example, a scale of (1, 2, 3) with value 4 gives (4, 2, 3).
			var vector = new Vector3(value, this.gameObject.transform.localScale.y, this.gameObject.transform.localScale.z);
			if (null != this.assembly) {
				this.assembly.scale = vector;
			}
			else {
				this.gameObject.transform.localScale = vector;
			}
			if (this.onUpdateCallback != null) {
				this.onUpdateCallback();
			}
		}
		
		//onCompleteTween
		new public void OnCompleteTweenScaleX () {
			base.OnCompleteTween();
		}
		#endregion
	}
	
}
