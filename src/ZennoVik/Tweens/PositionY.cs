/*
 * Tweens only the y coordinate of a position. The target is the assembly's position when an
 * assembly is set, and the GameObject's local position otherwise. Awake seeds both float endpoints
 * from the current y and routes boxed update values to OnUpdateTweenPositionY.
 */
namespace ZennoVik.Tweens {
	using UnityEngine;
	using System;
	
	[AddComponentMenu("ZennoVik/Tween/PositionY")]
	public class PositionY : Base {
		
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
			
			this.from = (null == this.assembly) ? this.gameObject.transform.localPosition.y : this.assembly.position.y;
			this.to = (null == this.assembly) ? this.gameObject.transform.localPosition.y : this.assembly.position.y;
			
			this.onUpdateITweenCallback = (object value) => {
				OnUpdateTweenPositionY((float)value);
			};
			this.onCompleteITweenCallback = () => {
				OnCompleteTweenPositionY();
			};

		}
		
		//onUpdateTween
		new public void OnUpdateTweenPositionY(float value) {
			if (null != this.assembly) {
				// x and z are read again on every step, so changes made to them elsewhere during
				// the tween are kept. For example, position (1, 2, 3) with value 7 becomes (1, 7,
				// 3).
				this.assembly.position = new Vector3(this.assembly.position.x, value, this.assembly.position.z);
			}
			else {
				this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, value, this.gameObject.transform.localPosition.z);
			}
			if (this.onUpdateCallback != null) {
				this.onUpdateCallback();
			}
		}
		
		//onCompleteTween
		new public void OnCompleteTweenPositionY () {
			base.OnCompleteTween();
		}
		#endregion
	}
	
}
