/*
 * Raw-image background with no behaviour beyond the base Image's prepare and perform steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Common.Reward
{
	public class RewardNormalBackground : Image, IAssemblyRawImage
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
		}
	}
}
