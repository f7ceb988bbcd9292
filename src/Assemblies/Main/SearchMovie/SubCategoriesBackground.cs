/*
 * Background image of the sub-category panel. Its prepare step always reports true, and Perform
 * only runs the base behaviour.
 */
using UnityEngine;
using System.Collections;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.SearchMovie {
	public class SubCategoriesBackground : ZennoVik.Assemblies.Core.Image, IAssemblySprite {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
		}
	}
}
