/*
 * Picks the ribbon sprite from the saved stamp count, moving to the next of four images every 25
 * stamps.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.Reward
{
	public class Ribbon : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();

			// 준비 대리자 목록에 대리자를 추가합니다.
			onPrepareDelegateList.Add(() =>
			{
				// 에셋에 대한 준비를 합니다.
				imageName = "item_ribbon_{0:D2}".Sprintf(1 + ((DAO.Prefs.GameDataReward.GetStampNum() / 25) % 4));
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
	}
}
