/*
 * A tower sprite that, after its base performance, starts a looping linear Z-rotation tween of 45
 * degrees per 0.2 seconds; Show and Hide only switch its alpha between 1 and 0.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using System.Collections;
using UnityEngine;

namespace Assemblies.Main.Tower
{
	public class AppLinkSpinner : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();
			// The added prepare check always returns true.
			onPrepareDelegateList.Add(() => {
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			RotateByZ(45f, 0.2f, EaseType.linear, LoopType.loop);
		}

		public void Show()
		{
			alpha = 1f;
		}

		public void Hide()
		{
			alpha = 0f;
		}
	}
}
