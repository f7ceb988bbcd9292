/*
 * Image element with no behavior of its own: Prepare adds a step that always reports true, and
 * Perform only waits for the base Perform coroutine.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Common.KidsTimer
{
	public class TimeupWord2 : Image, IAssemblySprite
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
