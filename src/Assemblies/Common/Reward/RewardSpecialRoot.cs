using ZennoVik;
using ZennoVik.Assemblies.Core;
using System.Collections;
using UniRx;
using Tweens = ZennoVik.Tweens;

namespace Assemblies.Common.Reward
{
	/// <summary>
	/// Special shelf screen. It carries a non-interactive CanvasGroup and reacts to
	/// rpRewardSpecialEnabled.
	/// </summary>
	public class RewardSpecialRoot : Image, IAssemblySprite
	{
		RewardSpecialItem[] items;
		RewardSpecialButtonPrev prevButton;

		public override void Prepare()
		{
			base.Prepare();

			// 준비 대리자 목록에 대리자를 추가합니다.
			onPrepareDelegateList.Add(() =>
			{
				AddCanvasGroup(false, false, false);
				return true;
			});

			// A second delegate, so that setup waits until the CanvasGroup added by the first one
			// exists.
			onPrepareDelegateList.Add(() =>
			{
				if(uCanvasGroup == null)
				{
					return false;
				}

				// 부모의 크기로 사이즈를 지정합니다.
				size = Container.instance.size;

				// 아이템을 할당합니다.
				items = new RewardSpecialItem[RewardSpecialItem.AMOUNT];

				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// 하위 에셋을 생성합니다.
			Instantiate<RewardSpecialBackground>();

			// 아이템을 배치합니다.
			for(int i = 0; i < items.Length; i++)
			{
				items[i] = Instantiate<RewardSpecialItem>();
				items[i].index = i;
				items[i].showType = RewardSpecialItem.ShowType.Static;
			}

			// A prev button exists only outside of stamp earning, and may be null.
			if(Models.Common.Reward.instance.isGetStamp == false)
			{
				// 스탬프를 찍을 상황이 아닐 때는 이전 버튼으로 넘어가는 버튼이 필요합니다.
				prevButton = Instantiate<RewardSpecialButtonPrev>();
			}

			// 표시/감춤 옵저버블에 대한 구독 처리를 합니다.
			Container.instance.rpRewardSpecialEnabled.Subscribe((enabled) =>
			{
				if(enabled)
				{
					// 표시 처리.
					Show();
				}
				else
				{
					// 감춤 처리.
					Hide();
				}
			});
		}

		private void Show()
		{
			// 표시를 구동합니다.
			sequence.InitOrLoad("ShowSpecialRewardScreen").Add(() =>
			{
				// 이전 버튼으로 넘어가는 버튼을 활성화합니다.
				if(prevButton != null)
				{
					prevButton.Activate();
				}
			}).FadeInWithWait(this, 0.5f, Tweens.EaseType.easeInOutSine, Tweens.LoopType.none).Add(() =>
			{
				if(Models.Common.Reward.instance.isGetStamp)
				{
					// 표시가 끝나면 스탬프를 찍기 이전으로 되돌리고 스탬프 획득 애니메이션을 처리합니다.
					Models.Common.Reward.instance.Initialize(false);
					sequence.InitOrLoad("ShowRewardGetAnimation").Add(() =>
					{
						// 출현을 예약한 스탬프를 출현시킵니다.
						for(int i = 0; i < items.Length; i++)
						{
							if(items[i].shouldAppear)
							{
								items[i].Appear();
							}
						}
					}).Wait(1.5f).Add(() =>
					{
						// 획득한 아이템 이름을 라벨로 표시합니다.
						Container.instance.ShowGetItemLabel();
					}).Wait(2f).Add(() =>
					{
						// 처리가 끝났음을 통지합니다.
						Container.instance.ProcessEnd();
					}).Run();
				}
			}).Run();
		}

		private void Hide()
		{
			// 감춤을 구동합니다.
			sequence.InitOrLoad("HideSpecialRewardScreen").Add(() =>
			{
				// 이전 버튼으로 넘어가는 버튼을 비활성화합니다.
				if(prevButton != null)
				{
					prevButton.Deactivate();
				}
			}).FadeOutWithWait(this, 0.5f, Tweens.EaseType.easeInOutSine, Tweens.LoopType.none).Run();
		}
	}
}
