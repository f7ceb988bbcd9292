/*
 * Pops up a label with a sound: Prepare lowers it 500 units, and then it fades in while rising
 * back, holds for 0.5 s, fades out while drifting 50 units up and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Common.Reward
{
	public class RewardLabelGetItem : Image, IAssemblySprite
	{
		private float originalPositionY;
		
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() =>
			{
				// For example, a label at y 100 starts at -400, returns to 100 and ends at 150.
				originalPositionY = position.y;
				
				position = new Vector2(position.x, position.y - 500);
				
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			Show();
		}
		
		private void Show()
		{
			sequence.InitOrLoad("ShowGetItemLabel")
				.PlaySE("Main/Tower/SE_floor_06_witch")
				.FadeIn(this, 0.75f, EaseType.easeInOutSine)
				.MoveToYWithWait(this, originalPositionY, 0.75f, EaseType.easeOutBack)
				.Wait(0.5f)
				.FadeOut(this, 0.5f, EaseType.easeInOutSine)
				.MoveByYWithWait(this, 50, 0.5f, EaseType.easeInOutSine)
				.Add(() =>
				{
					Destroy(gameObject);
				})
				.Run();
		}
	}
}
