/*
 * Shows a sprite through the base Image lifecycle; its prepare delegate reports ready at once and
 * Perform only runs the base performance.
 */
using ZennoVik.Assemblies.Core;

namespace Assemblies.Cake.Decoration
{
	public class AnswerTitle:global::ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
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
