/*
 * NG marker on the gauge: Gauge calls Hide when the rate reaches 1 and Show when it is below 1,
 * and only alpha changes, so the object stays alive between calls.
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
	public class GaugeButtonNG :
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

		public void Hide ()
		{
			alpha = 0.0f;
		}

		public void Show ()
		{
			alpha = 1.0f;
		}
	}
}
