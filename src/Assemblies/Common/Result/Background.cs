/*
 * Background image of the result screen. Prepare adds a delegate that always returns true, and
 * Perform only runs the base setup, so the image has no behaviour of its own.
 */
namespace Assemblies.Common.Result
{
	using System.Collections;
	using System.Collections.Generic;
	using ZennoVik;
	using ZennoVik.Assemblies;
	using ZennoVik.Assemblies.Core;

	public class Background : Image, IAssemblySprite
	{
		#region valvovel.assemblies.sprite implements
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(() => {
				return true;
			});
		}
		#endregion

		#region valvovel.assemblies implements
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
		#endregion
	}
}
