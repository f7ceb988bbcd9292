/*
 * Text element for the information dialog's nothing and error messages; it adds only a prepare
 * delegate returning true to the base Text behavior.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;

namespace Assemblies.Main.Information
{
	public class DialogMessage : Text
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
