/*
 * Clips the gauge bar by its width. Progress tweens the mask's width toward SIZE_X times rate, and
 * when it is given a color index it passes it to the bar and stores it in the decoration model.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using Models.Cookie;
using Assemblies.Cookie;
using UnityEngine.EventSystems;

namespace Assemblies.Cookie.Decoration
{
	public class GaugeMask :
		Image, IAssemblySprite
	{
		// Single Sprite

		private const int SIZE_X = 400;
		
		private GaugeBar bar;
		
		public override void Prepare ()
		{
			base.Prepare ();
			
			onPrepareDelegateList.Add (delegate() {
				return true;
			});
		}
		
		public override IEnumerator Perform ()
		{
			yield return StartCoroutine (base.Perform ());

			bar = Instantiate<GaugeBar> ();

			// An index below 0 means no color has been chosen yet, so SetColor is skipped.
			if (Models.Cookie.Decoration.instance.colorIndex >= 0) {
				bar.SetColor (Models.Cookie.Decoration.instance.colorIndex);
			}
		}
		
		public void Progress (float rate, int colorIndex)
		{
			float beforeSizeX = size.x;
			// Blends over 0.25 seconds from the width captured at call time to the target; e.g.
			// from 100 with rate 0.5 the target is 200, and value 0.5 gives 100*0.5 + 400*0.5*0.5
			// = 150.
			Tween (0.25f, delegate(float value) {
				size = new Vector2 (beforeSizeX * (1.0f - value) + SIZE_X * rate * value, size.y);
			});

			// A negative colorIndex leaves both the bar and the stored model index unchanged.
			if (colorIndex >= 0) {
				bar.SetColor (colorIndex);
				Models.Cookie.Decoration.instance.colorIndex = colorIndex;
			}
		}
	}
}
