/*
 * Tweens only the z coordinate of a position. The target is the assembly's position when an
 * assembly is set, and the GameObject's local position otherwise. Awake seeds both float endpoints
 * from the current z and routes boxed update values to OnUpdateTweenPositionZ.
 */
namespace ZennoVik.Tweens {
	using UnityEngine;
	using System;
	
	[AddComponentMenu("ZennoVik/Tween/PositionZ")]
	public class PositionZ : Base {
		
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
			
			this.from = (null == this.assembly) ? this.gameObject.transform.localPosition.z : this.assembly.position.z;
			this.to = (null == this.assembly) ? this.gameObject.transform.localPosition.z : this.assembly.position.z;
			
			this.onUpdateITweenCallback = (object value) => {
				OnUpdateTweenPositionZ((float)value);
			};
			this.onCompleteITweenCallback = () => {
				OnCompleteTweenPositionZ();
			};

		}
		
		//onUpdateTween
		new public void OnUpdateTweenPositionZ(float value) {
			if (null != this.assembly) {
				// x and y are read again on every step, so changes made to them elsewhere during
				// the tween are kept. For example, position (1, 2, 3) with value 9 becomes (1, 2,
				// 9).
				this.assembly.position = new Vector3(this.assembly.position.x, this.assembly.position.y, value);
			}
			else {
				this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, value);
			}
			if (this.onUpdateCallback != null) {
				this.onUpdateCallback();
			}
		}
		
		//onCompleteTween
		new public void OnCompleteTweenPositionZ () {
			base.OnCompleteTween();
		}
		#endregion
	}
	
}
