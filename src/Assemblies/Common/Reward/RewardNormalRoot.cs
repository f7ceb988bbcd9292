using ZennoVik;
using ZennoVik.Assemblies.Core;
using System.Collections;
using UniRx;
using Tweens = ZennoVik.Tweens;

namespace Assemblies.Common.Reward
{
	/// <summary>
	/// Normal shelf screen. Shown and hidden through rpRewardNormalEnabled, and plays the drop of a
	/// freshly earned item.
	/// </summary>
	public class RewardNormalRoot : Image, IAssemblySprite
	{
	    RewardNormalItem[] items;
		RewardNormalButtonNext nextButton;

		public override void Prepare()
		{
			base.Prepare();

			// 준비 대리자 목록에 대리자를 추가합니다.
			onPrepareDelegateList.Add(() =>
			{
				// 부모의 크기로 사이즈를 지정합니다.
				size = Container.instance.size;

				// 아이템을 할당합니다.
				items = new RewardNormalItem[RewardNormalItem.AMOUNT];

				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// 하위 에셋을 생성합니다.
			Instantiate<RewardNormalBackground>();

			// 아이템을 배치합니다.
			for(int i = 0; i < items.Length; i++)
			{
				items[i] = Instantiate<RewardNormalItem>();
				items[i].showType = RewardNormalItem.ShowType.Static;
				items[i].index = i;
			}

			// While a stamp is being earned there is no next button, so nextButton stays null and
			// the null checks below are required.
			if(Models.Common.Reward.instance.isGetStamp == false)
			{
				// 스탬프를 찍을 상황이 아닐 때는 다음 버튼으로 넘어가는 버튼이 필요합니다.
				nextButton = Instantiate<RewardNormalButtonNext>();
			}

			// 표시/감춤 옵저버블에 대한 구독 처리를 합니다.
			Container.instance.rpRewardNormalEnabled.Subscribe((enabled) =>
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
			sequence.InitOrLoad("ShowNormalRewardScreen").Add(() =>
			{
				// 다음 버튼으로 넘어가는 버튼을 활성화합니다.
				if(nextButton != null)
				{
					nextButton.Activate();
				}
			}).FadeInWithWait(this, 0.5f, Tweens.EaseType.easeInOutSine, Tweens.LoopType.none).Add(() =>
			{
				// Cleared first, so a later show of this screen replays no drop animation.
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
						// 특별한 아이템 획득 시에는 불필요합니다만, 표시를 맞추기 위해 일단 걸어둡니다.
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
			sequence.InitOrLoad("HideNormalRewardScreen").Add(() =>
			{
				// 다음 버튼으로 넘어가는 버튼을 비활성화합니다.
				if(nextButton != null)
				{
					nextButton.Deactivate();
				}
			}).FadeOutWithWait(this, 0.5f, Tweens.EaseType.easeInOutSine, Tweens.LoopType.none).Run();
		}
	}
}
