/*
 * Rear piece of the opened present: once performed it slides 1000 units down over one second and
 * is destroyed 0.05 s after the move ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;

namespace Assemblies.Common.Reward
{
	public class PresentBoxBehind : Image, IAssemblySprite
	{
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() =>
			{
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			MoveByY(-1000, 1f, EaseType.easeOutSine);
			
			Destroy(gameObject, 1.05f);
		}
	}
}
