/*
 * A static sprite image that serves as the splash screen background.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Splash {
	public class Background : Image, IAssemblySprite {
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
