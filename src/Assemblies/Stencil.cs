/*
 * The transition's stencil mask: it loads a raw image named after the container's stencil type,
 * and the container drives it with Shrink on Show and Expand on Hide, each a one second linear
 * scale.
 */
using System.Collections;
using UnityEngine;
using ZennoVik;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;

namespace Assemblies
{
	namespace Common 
	{
		namespace Transition
		{
			public class Stencil : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblyRawImage
			{
				#region Methods
				public Stencil()
				{
				}

				override public void Prepare()
				{
					base.Prepare();

					// For example, StencilType.Star yields "Common/Transition/stencil_star".
					onPrepareDelegateList.Add(delegate()
					{
						// 動的にテクスチャロードするためにテクスチャ名を規約に準拠した名前にしている
						imageName =  "Common/Transition/stencil_{0}".Sprintf(Container.instance.stencilType.ToString().ToLower());
						return true;
					});
				}

				override public IEnumerator Perform()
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
				#endregion
			}
		}
	}
}
