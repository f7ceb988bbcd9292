/*
 * Tweens only the x coordinate of a position. The target is the assembly's position when an
 * assembly is set, and the GameObject's local position otherwise. Awake seeds both float endpoints
 * from the current x and routes boxed update values to OnUpdateTweenPositionX.
 */
namespace ZennoVik.Tweens {
	using UnityEngine;
	using System;
	
	[AddComponentMenu("ZennoVik/Tween/PositionX")]
	public class PositionX : Base {
		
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
			
			this.from = (null == this.assembly) ? this.gameObject.transform.localPosition.x : this.assembly.position.x;
			this.to = (null == this.assembly) ? this.gameObject.transform.localPosition.x : this.assembly.position.x;
			
			this.onUpdateITweenCallback = (object value) => {
				OnUpdateTweenPositionX((float)value);
			};
			this.onCompleteITweenCallback = () => {
				OnCompleteTweenPositionX();
			};

		}
		
		//onUpdateTween
		new public void OnUpdateTweenPositionX(float value) {
			if (null != this.assembly) {
				// y and z are read again on every step, so changes made to them elsewhere during
				// the tween are kept. For example, position (1, 2, 3) with value 5 becomes (5, 2,
				// 3).
				this.assembly.position = new Vector3(value, this.assembly.position.y, this.assembly.position.z);
			}
			else {
				this.gameObject.transform.localPosition = new Vector3(value, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
			}
			if (this.onUpdateCallback != null) {
				this.onUpdateCallback();
			}
		}
		
		//onCompleteTween
		new public void OnCompleteTweenPositionX () {
			base.OnCompleteTween();
		}
		#endregion
	}
	
}
