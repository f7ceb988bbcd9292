/*
 * A static raw image that shows the logo on the splash screen.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Splash {
	public class Logo : Image, IAssemblyRawImage {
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
