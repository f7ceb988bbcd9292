/*
 * Window image for the remaining-trial dialog, with a prepare check that always passes and no
 * extra perform steps.
 */
namespace Assemblies.Main.RemainTrialDialog
{
	using UnityEngine;
	using ZennoVik.Assemblies.Core;
	
	public class Window : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public Window() : base()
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
