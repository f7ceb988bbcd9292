/*
 * Tweens only the y scale factor. It writes to the assembly's scale when an assembly is set, and
 * to the GameObject's local scale otherwise. Awake seeds both endpoints from the current y scale.
 * OnUpdateTweenScaleY rebuilds the full scale vector on each step.
 */
namespace ZennoVik.Tweens {
	using UnityEngine;
	using System;
	
	[AddComponentMenu("ZennoVik/Tween/ScaleY")]
	public class ScaleY : Base {
		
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
			
			this.from = (null == this.assembly) ? this.gameObject.transform.localScale.y : this.assembly.scale.y;
			this.to = (null == this.assembly) ? this.gameObject.transform.localScale.y : this.assembly.scale.y;
			
			this.onUpdateITweenCallback = (object value) => {
				OnUpdateTweenScaleY((float)value);
			};
			this.onCompleteITweenCallback = () => {
				OnCompleteTweenScaleY();
			};

		}
		
		//onUpdateTween
		new public void OnUpdateTweenScaleY(float value) {
			// In both branches x and z come from this GameObject's local scale, not from the
			// assembly. For example, a scale of (1, 2, 3) with value 4 gives (1, 4, 3).
			var vector = new Vector3(this.gameObject.transform.localScale.x, value, this.gameObject.transform.localScale.z);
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
		new public void OnCompleteTweenScaleY () {
			base.OnCompleteTween();
		}
		#endregion
	}
	
}
