/*
 * Image with no behavior of its own: Prepare adds a step that always reports true, and Perform
 * just awaits the base Perform.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Common.NewArrival
{
	public class Background1 : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add (() => {
				return true;
			});
		}
		public override IEnumerator Perform()
		{
			yield return base.StartCoroutine (base.Perform ());
		}
	}
}
