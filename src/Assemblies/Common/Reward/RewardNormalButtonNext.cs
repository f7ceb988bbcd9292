/*
 * Next button of the normal reward. Its pointer-down handler, registered in Perform, plays a
 * select sound, snaps to half scale and springs back to 1 over 0.5 s, then sets the special reward
 * flag to true and the normal one to false. Activate and Deactivate toggle whether it receives
 * events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Common.Reward
{
	public class RewardNormalButtonNext : Image, IAssemblySprite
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
			
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}
		
		public void Activate()
		{
			eventReceivable = true;
		}
		
		public void Deactivate()
		{
			eventReceivable = false;
		}
		
		private void OnPointerDown(PointerEventData eventData)
		{
			sequence.InitOrLoad("PointerDownNextButton")
				.PlaySE("Common/SE_Select_01")
				.Add(() =>
				{
					scale = new Vector3(0.5f, 0.5f, 1);
				})
				.ScaleToWithWait(this, new Vector3(1, 1, 1), 0.5f, EaseType.easeOutElastic)
				.Add(() =>
				{
					Container.instance.rpRewardSpecialEnabled.Value = true;
					Container.instance.rpRewardNormalEnabled.Value = false;
				})
				.Run();
		}
	}
}
