/*
 * Shows the subject title from the model's sprite sheet and, once performed, bounces it to y 560
 * over 1.5 seconds.
 */
using UnityEngine;
using ZennoVik.Tweens;
using ZennoVik.Assemblies.Core;

namespace Assemblies
{
	namespace Common 
	{
		namespace Subject
		{
			public class Title : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
			{
				#region Methods
				public Title()
				{
				}

				override public void Prepare()
				{
					base.Prepare();

					onPrepareDelegateList.Add(delegate()
					{
						spriteSheetName = Models.Common.Subject.instance.spriteSheetName;
						return true;
					});
				}

				override public System.Collections.IEnumerator Perform()
				{
					yield return StartCoroutine(base.Perform());

					// Not chained in a sequence or yielded, so Perform doesn't wait for this move
					// to finish.
					MoveToY(560f, 1.5f, EaseType.easeOutBounce, LoopType.none);
				}
				#endregion
			}
		}
	}
}
