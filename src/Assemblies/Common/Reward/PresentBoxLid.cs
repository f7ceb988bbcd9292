/*
 * Lid piece of the opened present, which slides 1000 units up and is destroyed at 1.05 s. Like the
 * body it uses (stamp count − 1) / 25, so 50 stamps give page 1 and the sprite item_present_02_a.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Libraries;
using DAO.Prefs;

namespace Assemblies.Common.Reward
{
	public class PresentBoxLid : Image, IAssemblySprite
	{
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() =>
			{
				var pageIndex = (GameDataReward.GetStampNum() - 1) / 25;
				
				imageName = "item_present_{0:D2}_a".Sprintf(1 + pageIndex % 4);
				
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			MoveByY(1000, 1f, EaseType.easeOutSine);
			
			Destroy(gameObject, 1.05f);
		}
	}
}
