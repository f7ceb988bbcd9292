using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.Subject
{
	public class Background : Image, IAssemblySprite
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
		}
	}
}
