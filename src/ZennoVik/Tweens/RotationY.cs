/*
 * Tweens only the y Euler angle. It writes to the assembly's rotation when an assembly is set, and
 * to the GameObject's local rotation otherwise. Awake seeds both endpoints from the current y
 * angle. OnUpdateTweenRotationY rebuilds the full angle vector on each step.
 */
namespace ZennoVik.Tweens {
	using UnityEngine;
	using System;
	
	[AddComponentMenu("ZennoVik/Tween/RotationY")]
	public class RotationY : Base {
		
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
			
			this.from = (null == this.assembly) ? this.gameObject.transform.localRotation.eulerAngles.y : this.assembly.rotation.y;
			this.to = (null == this.assembly) ? this.gameObject.transform.localRotation.eulerAngles.y : this.assembly.rotation.y;
			
			this.onUpdateITweenCallback = (object value) => {
				OnUpdateTweenRotationY((float)value);
			};
			this.onCompleteITweenCallback = () => {
				OnCompleteTweenRotationY();
			};

		}
		
		//onUpdateTween
		new public void OnUpdateTweenRotationY(float value) {
			// In both branches x and z come from this GameObject's local rotation, not from the
			// assembly. For example, angles (10, 20, 30) with value 45 give (10, 45, 30).
			var vector = new Vector3(this.gameObject.transform.localRotation.eulerAngles.x, value, this.gameObject.transform.localRotation.eulerAngles.z);
			if (null != this.assembly) {
				this.assembly.rotation = vector;
			}
			else {
				this.gameObject.transform.localRotation = Quaternion.Euler(vector);
			}
			if (this.onUpdateCallback != null) {
				this.onUpdateCallback();
			}
		}
		
		//onCompleteTween
		new public void OnCompleteTweenRotationY () {
			base.OnCompleteTween();
		}
		#endregion
	}
	
}
