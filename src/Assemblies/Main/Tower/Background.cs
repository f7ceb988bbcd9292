/*
 * A raw-image element with no behaviour of its own: its prepare check always passes, and Perform
 * only runs the base performance.
 */
using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Main.Tower
{
	public class Background : Image, IAssemblyRawImage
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
