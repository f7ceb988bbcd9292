using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.Reward
{
	/// <summary>
	/// Backdrop for the special shelf, with no setup of its own.
	/// </summary>
	public class RewardSpecialBackground : Image, IAssemblyRawImage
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
		}
	}
}
