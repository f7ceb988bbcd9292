using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using System.Collections;
using UnityEngine;
using Tweens = ZennoVik.Tweens;

namespace Assemblies.Common.Reward
{
	/// <summary>
	/// Stamp mark on a numbered slot. Only the one whose index is saved count + 1 animates as the
	/// newly earned stamp.
	/// </summary>
	public class Stamp : Image, IAssemblySprite
	{
		public PresentBox parentBox;
		public int index = -1;

		public override void Prepare()
		{
			base.Prepare();

			// 준비 대리자 목록에 대리자를 추가합니다.
			onPrepareDelegateList.Add(() =>
			{
				// 에셋에 대한 준비를 합니다.
				if(parentBox == null || index == -1)
				{
					return false;
				}

				// A random tilt of up to 20 degrees either way keeps stamps from looking
				// identical.
				rotation = new Vector3(0f, 0f, Random.Range(-20f, 20f));

				// The stamp being earned now starts invisible and fades in during Show.
				if(Models.Common.Reward.instance.isGetStamp && index == (DAO.Prefs.GameDataReward.GetStampNum() + 1))
				{
					// 지금 새로 붙일 스탬프는 숨깁니다.
					alpha = 0f;
				}
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}

		public void Show()
		{
			if(Models.Common.Reward.instance.isGetStamp && index == (DAO.Prefs.GameDataReward.GetStampNum() + 1))
			{
				// 셋의 스케일을 키우기 전에 스탬프의 원래 부모부터 기억해둡니다.
				Transform defaultParent = transform.parent;

				// 셋이 상자의 스케일 영향을 받지 않도록 부모를 교환합니다.
				transform.SetParent(Container.instance.transform);

				// 셋의 스케일을 키워서 효과를 줍니다.
				scale = scale * 20f;

				// 레이블이 숨겨져 가려지는 것을 방지하기 위해 sortingOrder를 키웁니다.
				sortingOrder += 1;

				// 스탬프를 찍는 것은 여기서 하는 것이 시간차가 있어서 자연스럽게 보입니다.
				sequence.InitOrLoad("Init").Wait(2f).Add(() =>
				{
					DAO.Prefs.GameDataReward.AddStampNum();
				}).PlaySE("Common/Reward/SE_stamp").FadeIn(this, 0.5f, Tweens.EaseType.linear, Tweens.LoopType.none).ScaleToWithWait(this, Vector3.one * 0.5f, 0.5f, Tweens.EaseType.easeInOutSine, Tweens.LoopType.none).Add(() =>
				{
					// 파티클 효과를 생성합니다.
					Instantiate<ParticleStars>();

					// 원래의 둥지로 돌아갑니다.
					transform.SetParent(defaultParent);

					// 원래의 부모 Z 오더로 되돌립니다.
					sortingOrder -= 1;

					// 부모에게 스탬프를 찍었음을 알립니다.
					parentBox.DidStamp();
				}).Add(() =>
				{
					// BGM을 낮춥니다.
					SingletonMonoBehaviour<ResourceLoader>.instance.GetAudioSource("BGM").volume = 0f;
				}).PlaySE("Common/Reward/SE_stamp_after").Wait(1f).WaitForFinishPlaySE().Add(() =>
				{
					// BGM을 되돌립니다.
					SingletonMonoBehaviour<ResourceLoader>.instance.GetAudioSource("BGM").volume = 1f;
				}).Add(() =>
				{
					// Every fifth stamp, for example 5, 10 or 100, hands over to the box to reveal
					// an item instead of ending the process.
					if((index % 5) != 0)
					{
						// 5의 배수가 아닐 때는 처리가 종료됩니다.
						Container.instance.ProcessEnd();
					}
					else
					{
						// 5의 배수일 때는 획득한 아이템 출현 처리로 이행합니다.
						parentBox.GetItem();
					}
				}).Run();
			}
		}
	}
}
