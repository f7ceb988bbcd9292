using ZennoVik;
using ZennoVik.Assemblies.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Tweens = ZennoVik.Tweens;

namespace Assemblies.Common.Reward
{
	/// <summary>
	/// Returns from the special shelf to the normal one. Taps are ignored until Activate is called
	/// by the special root's Show.
	/// </summary>
	public class RewardSpecialButtonPrev : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();

			// 준비 대리자 목록에 대리자를 추가합니다.
			onPrepareDelegateList.Add(() =>
			{
				// 에셋에 대한 준비를 합니다.
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// 이벤트 핸들러를 추가합니다.
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}

		public void Activate()
		{
			// 이벤트 수신을 허용합니다.
			eventReceivable = true;
		}

		public void Deactivate()
		{
			// 이벤트 수신을 하지 않습니다.
			eventReceivable = false;
		}

		private void OnPointerDown(PointerEventData eventData)
		{
			// 일반 스탬프 보상으로 가는 버튼을 누릅니다.
			sequence.InitOrLoad("PointerDownPrevButton").PlaySE("Common/SE_Select_01").Add(() =>
			{
				// Snapping to half size first makes the elastic tween back to full size read as a
				// press.
				scale = new Vector3(0.5f, 0.5f, 1f);
			}).ScaleToWithWait(this, new Vector3(1f, 1f, 1f), 0.5f, Tweens.EaseType.easeOutElastic, Tweens.LoopType.none).Add(() =>
			{
				// Normal is enabled before special is disabled, so the two screens cross-fade
				// rather than leaving a blank gap.
				Container.instance.rpRewardNormalEnabled.Value = true;
				Container.instance.rpRewardSpecialEnabled.Value = false;
			}).Run();
		}
	}
}
