/*
 * Tweens a rotation held as Euler angles in degrees. The target is the assembly's rotation vector
 * when an assembly is set, and the GameObject's local rotation otherwise. Awake seeds both
 * endpoints from the current angles, and OnUpdateTweenRotation writes each step back before
 * calling onUpdateCallback.
 */
namespace ZennoVik.Tweens {
	using UnityEngine;
	using System;
	
	[AddComponentMenu("ZennoVik/Tween/Rotation")]
	public class Rotation : Base {
		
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
			
			// eulerAngles reports each angle between 0 and 360, so a local rotation of -30 degrees
			// seeds as 330.
			this.from = (null == this.assembly) ? this.gameObject.transform.localRotation.eulerAngles : this.assembly.rotation;
			this.to = (null == this.assembly) ? this.gameObject.transform.localRotation.eulerAngles : this.assembly.rotation;
			
			this.onUpdateITweenCallback = (object value) => {
				OnUpdateTweenRotation((Vector3)value);
			};
			this.onCompleteITweenCallback = () => {
				OnCompleteTweenRotation();
			};

		}
		
		//onUpdateTween
		new public void OnUpdateTweenRotation(Vector3 value) {
			if (null != this.assembly) {
				this.assembly.rotation = value;
			}
			else {
				// A Transform stores a quaternion, so the interpolated Euler vector is converted
				// with Quaternion.Euler before it is assigned.
				this.gameObject.transform.localRotation = Quaternion.Euler(value);
			}
			if (this.onUpdateCallback != null) {
				this.onUpdateCallback();
			}
		}
		
		//onCompleteTween
		new public void OnCompleteTweenRotation () {
			base.OnCompleteTween();
		}
		#endregion
	}
	
}
