/*
 * A plain sprite image for the settings screen footer, with no behaviour beyond its base class.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Setting
{
	public class Footer : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				return true;
			});
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
	}
}
