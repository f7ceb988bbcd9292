using ZennoVik;
using ZennoVik.Assemblies.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using Tweens = ZennoVik.Tweens;

namespace Assemblies.Common.Subject
{
	public class ButtonNext : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();

			// 준비 대리자 목록에 대리자를 추가합니다.
			onPrepareDelegateList.Add(() =>
			{
				// 에셋에 대한 준비를 합니다.
				spriteSheetName = Models.Common.Subject.instance.spriteSheetName;
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// 다른 구분으로 넘어가는 버튼을 누를 수 있도록 합니다.
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);

			// 버튼을 표시합니다.
			ScaleTo(Vector3.one, 0.25f, Tweens.EaseType.linear, Tweens.LoopType.none);
		}

		private void OnPointerDown(PointerEventData eventData)
		{
			// 이벤트 수신을 막고 구분을 전환합니다.
			eventReceivable = false;

			sequence.InitOrLoad("ToggleNextContainer").PlaySE("Common/SE_button_01").ScaleToWithWait(this, Vector3.one * 1.1f, 0.15f, Tweens.EaseType.linear, Tweens.LoopType.none).Add(() =>
			{
				// The toggle fires at the peak of the press, between the grow and the shrink
				// tweens.
				Container.instance.ToggleNextContainer();
			}).ScaleToWithWait(this, Vector3.one, 0.15f, Tweens.EaseType.linear, Tweens.LoopType.none).Run();
		}
	}
}
