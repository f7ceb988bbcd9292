/*
 * Tweens a Vector3 position. The target is the assembly's position when an assembly is set, and
 * the GameObject's local position otherwise. Awake seeds both endpoints from that target and
 * routes each boxed update value to OnUpdateTweenPosition, which writes it back and then calls
 * onUpdateCallback.
 */
namespace ZennoVik.Tweens {
	using UnityEngine;
	using System;
	
	[AddComponentMenu("ZennoVik/Tween/Position")]
	public class Position : Base {
		
		#region public
		new public Vector3 from {
			get { return vector3From; }
			set { vector3From = value; }
		}
		
		new public Vector3 to {
			get { return vector3To; }
			set { vector3To = value; }
		}
		
		new public void Awake () {
			this.ID = this.GetInstanceID().ToString();
			this.valueType = ValueType.Vector3;
			
			// With from equal to to, the tween does nothing until a destination is assigned.
			this.from = (null == this.assembly) ? this.gameObject.transform.localPosition : this.assembly.position;
			this.to = (null == this.assembly) ? this.gameObject.transform.localPosition : this.assembly.position;
			
			this.onUpdateITweenCallback = (object value) => {
				OnUpdateTweenPosition((Vector3)value);
			};
			this.onCompleteITweenCallback = () => {
				OnCompleteTweenPosition();
			};

		}
		
		//onUpdateTween
		new public void OnUpdateTweenPosition(Vector3 value) {
			if (null != this.assembly) {
				this.assembly.position = value;
			}
			else {
				this.gameObject.transform.localPosition = value;
			}
			if (this.onUpdateCallback != null) {
				this.onUpdateCallback();
			}
		}
		
		//onCompleteTween
		new public void OnCompleteTweenPosition () {
			base.OnCompleteTween();
		}
		#endregion
	}
	
}
