/*
 * Image sprite for the information screen; it adds only a prepare delegate returning true to the
 * base Image behavior.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;

namespace Assemblies.Main.Information
{
	public class Background : Image, IAssemblySprite
	{
		public override void Prepare ()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(() => {
				return true;
			});
		}
		
		public override IEnumerator Perform ()
		{
			yield return base.StartCoroutine(base.Perform());
		}
	}
}
