/*
 * Pointer image beside a main category. Toggle shows it or hides it by switching alpha between
 * fully opaque (1) and fully transparent (0).
 */
using UnityEngine;
using System.Collections;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.SearchMovie {
	public class MainCategoryNextPointer : ZennoVik.Assemblies.Core.Image, IAssemblySprite {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
		}

		public void Toggle(bool selecting) {
			if (selecting) {
				alpha = 1f;
			} else {
				alpha = 0f;
			}
		}
	}
}
