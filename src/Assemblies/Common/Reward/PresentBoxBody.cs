/*
 * Body piece of the opened present, which slides 1000 units down and is destroyed just afterwards.
 * Its page uses the stamp count minus one, so 25 stamps give 24 / 25 = 0 and the sprite
 * item_present_01_b.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using DAO.Prefs;

namespace Assemblies.Common.Reward
{
	public class PresentBoxBody : Image, IAssemblySprite
	{
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() =>
			{
				var pageIndex = (GameDataReward.GetStampNum() - 1) / 25;
				
				imageName = "item_present_{0:D2}_b".Sprintf(1 + pageIndex % 4);
				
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
