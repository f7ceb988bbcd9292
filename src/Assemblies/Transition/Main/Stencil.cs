/*
 * Provides the transition stencil image. Its image path comes from the container's stencil type,
 * and it scales linearly to zero or to ten times its size over one second.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using ZennoVik;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Transition.Main {
	public class Stencil : Image, IAssemblyRawImage
	{
		public override void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() =>
			{
				// For example, Ribbon gives "Common/Transition/stencil_ribbon".
				this.imageName = "Common/Transition/stencil_{0}".Sprintf(Container.instance.stencilType.ToString().ToLower());
				return true;
			});
		}
		
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			ResourceLoader.instance.SetRawImageRemoveProtection(resourceInformation, true);
		}
		
		public void Expand()
		{
			ScaleTo(10f, 10f, 1f, EaseType.linear, LoopType.none);
		}
		
		public void Shrink()
		{
			ScaleTo(0f, 0f, 1f, EaseType.linear, LoopType.none);
		}
	}
}
