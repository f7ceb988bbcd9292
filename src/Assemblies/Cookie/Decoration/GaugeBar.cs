/*
 * Draws the fill bar inside GaugeMask, which creates it and calls SetColor only when the stored
 * color index is 0 or above.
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
	public class GaugeBar :
		Image, IAssemblySprite
	{
		// Single Sprite
		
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
		}

		/// <summary>
		/// Gives the bar one fixed color for any index passed in.
		/// </summary>
		public void SetColor (int colorIndex)
		{
			color = new Color32 (248, 197, 51, 255);
		}
	}
}
