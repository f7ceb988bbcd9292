/*
 * Item caption image whose sprite name Container sets; it adds only an always-true prepare step
 * and awaits the base Perform.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Common.MigrationDialog
{
	public class ItemWord : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return base.StartCoroutine(base.Perform ());
		}
	}
}
