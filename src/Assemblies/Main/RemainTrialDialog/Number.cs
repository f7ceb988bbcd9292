/*
 * Digit sprite for the remaining-trial count; the Container sets its imageName and position after
 * instantiating it.
 */
namespace Assemblies.Main.RemainTrialDialog
{
	using UnityEngine;
	using ZennoVik.Assemblies.Core;
	
	public class Number : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public Number() : base()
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
