/*
 * Shows a sprite animation that moves along a half-circle of radius 230 as download progress
 * advances, turning with it; it stays invisible until the animation is attached.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using UnityEngine;
using Image = ZennoVik.Assemblies.Core.Image;

namespace Assemblies.Common.Download {
	public class Glitter : Image, IAssemblySprite {
		
		static readonly float RADIUS = 230;
		
		public override void Prepare() {
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				return true;
			});
            
			alpha = 0;
		}
		
		public override System.Collections.IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
			SpriteAnimation.AddComponentTo(this, "glitter_");
            
			alpha = 1;
		}

		public void Proceed(int totalValue, int remainValue) {
			// For example total 4 and remain 1 gives rate 0.75, an angle of 135°, a position near
			// (162.6, 162.6) and a rotation of -135; rate 0 starts at (-230, 0) and rate 1 ends at
			// (230, 0).
			float rate = 1 - ((float)remainValue / (float)totalValue);
			position = new Vector2(Mathf.Cos(rate * 180 * Mathf.Deg2Rad) * RADIUS * -1, Mathf.Sin(rate * 180 * Mathf.Deg2Rad) * RADIUS);
			rotation = new Vector3(0, 0, -180 * rate);
		}
	}
}
