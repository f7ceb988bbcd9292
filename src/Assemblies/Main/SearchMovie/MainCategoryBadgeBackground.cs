/*
 * Image behind a main category's count badge. Its prepare step adds no condition and always
 * reports true, and Perform only runs the base behaviour.
 */
using UnityEngine;
using System.Collections;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.SearchMovie {
	public class MainCategoryBadgeBackground : ZennoVik.Assemblies.Core.Image, IAssemblySprite {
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
