using System.Collections;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Splash {
	public class Copyright : Image, IAssemblyRawImage {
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
