/*
 * Plain image sprite for the remaining-trial dialog that adds nothing beyond the base Image; its
 * prepare check always reports ready.
 */
namespace Assemblies.Main.RemainTrialDialog
{
	using UnityEngine;
	using ZennoVik;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	
	public class ItemImage : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public ItemImage() : base()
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
