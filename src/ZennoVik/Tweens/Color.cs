/*
 * Tweens the colour of a Graphic assembly. Awake captures the current colour as both endpoints. It
 * then wires the generic update and complete callbacks to OnUpdateTweenColor and
 * OnCompleteTweenColor. The update handler writes each interpolated colour back and then calls
 * onUpdateCallback.
 */
namespace ZennoVik.Tweens {
	using UnityEngine;
	using System;
	
	[AddComponentMenu("ZennoVik/Tween/Color")]
	public class ColorTween : Base {
		
		#region public
		new public UnityEngine.Color from {
			get { return colorFrom; }
			set { colorFrom = value; }
		}
		
		new public UnityEngine.Color to {
			get { return colorTo; }
			set { colorTo = value; }
		}
		
		new public void Awake() {
			// Only a Graphic assembly has a colour to tween. For any other assembly a warning is
			// logged and this component removes itself.
			if (assembly is ZennoVik.Assemblies.Core.Graphic) {
				this.ID = this.GetInstanceID().ToString();
				this.valueType = ValueType.Color;
				
				// Both endpoints start at the current colour, so the tween changes nothing until a
				// caller assigns to.
				this.from = (assembly as ZennoVik.Assemblies.Core.Graphic).color;
				this.to = (assembly as ZennoVik.Assemblies.Core.Graphic).color;
				
				this.onUpdateITweenCallback = (object value) => {
					OnUpdateTweenColor((UnityEngine.Color)value);
				};
				this.onCompleteITweenCallback = () => {
					OnCompleteTweenColor();
				};
				
			}
			else {
				Debug.LogWarning(string.Format("the Assembly `{0}` is not instance of `ZennoVik.Assemblies.Core.Graphic` or `ZennoVik.Assemblies.Core.Group`.", assembly.name));
				UnityEngine.Object.Destroy(this);
			}
			
		}
		
		//onUpdateTween
		new public void OnUpdateTweenColor(UnityEngine.Color value) {
			(assembly as ZennoVik.Assemblies.Core.Graphic).color = value;
			if (this.onUpdateCallback != null) {
				this.onUpdateCallback();
			}
		}
		
		//onCompleteTween
		new public void OnCompleteTweenColor() {
			base.OnCompleteTween();
		}
		#endregion
	}
	
}
