using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.Reward
{
	/// <summary>
	/// Creates both shelves. Which one is visible is decided by the Container's reactive flags.
	/// </summary>
	public class RewardRoot : Rect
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

			// 하위 에셋을 생성합니다.
			Instantiate<RewardNormalRoot>();
			Instantiate<RewardSpecialRoot>();
		}
	}
}
