/*
 * Shows a raw image through the base Image lifecycle; its prepare delegate reports ready at once
 * and Perform only runs the base performance.
 */
using ZennoVik.Assemblies.Core;

namespace Assemblies.Cake.Choice
{
	public class Background : global::ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblyRawImage
	{
		public override void Prepare ()
		{
			base.Prepare ();
			this.onPrepareDelegateList.Add(() =>
				{
					return true;
				});
		}

		public override System.Collections.IEnumerator Perform ()
		{
			yield return base.StartCoroutine (base.Perform ());
		}
	}
}
