/*
 * An image sprite element with no behaviour beyond its base class; its prepare step reports ready
 * at once.
 */
using UnityEngine;
using UniRx;
using System.Collections;
using System.Collections.Generic;


namespace Assemblies.Movie.List {
	public class ThumbnailListBackground : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				return true;
			});
		}

		public override System.Collections.IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
		}
	}
}
