/*
 * Background image for the movie search screen, with a prepare check that always passes and no
 * extra perform steps.
 */
namespace Assemblies.Main.SearchMovie
{
	using UnityEngine;
	using ZennoVik;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	
	public class Background : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public Background() : base()
		{
		}
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(delegate()
			{
				return true;
			}
			);
		}
		public override System.Collections.IEnumerator Perform()
		{
			yield return this.StartCoroutine(base.Perform());
		}
	}
}
