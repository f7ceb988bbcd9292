/*
 * Tweens a Vector3 scale. The target is the assembly's scale when an assembly is set, and the
 * GameObject's local scale otherwise. Awake seeds both endpoints from that target and routes each
 * boxed update value to OnUpdateTweenScale, which writes it back and then calls onUpdateCallback.
 */
namespace ZennoVik.Tweens {
	using UnityEngine;
	using System;
	
	[AddComponentMenu("ZennoVik/Tween/Scale")]
	public class Scale : Base {
		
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
			
			// With from equal to to, the tween leaves the scale unchanged until a destination is
			// assigned.
			this.from = (null == this.assembly) ? this.gameObject.transform.localScale : this.assembly.scale;
			this.to = (null == this.assembly) ? this.gameObject.transform.localScale : this.assembly.scale;
			
			this.onUpdateITweenCallback = (object value) => {
				OnUpdateTweenScale((Vector3)value);
			};
			this.onCompleteITweenCallback = () => {
				OnCompleteTweenScale();
			};

		}
		
		//onUpdateTween
		new public void OnUpdateTweenScale(Vector3 value) {
			if (null != this.assembly) {
				this.assembly.scale = value;
			}
			else {
				this.gameObject.transform.localScale = value;
			}
			if (this.onUpdateCallback != null) {
				this.onUpdateCallback();
			}
		}
		
		//onCompleteTween
		new public void OnCompleteTweenScale () {
			base.OnCompleteTween();
		}
		#endregion
	}
	
}
