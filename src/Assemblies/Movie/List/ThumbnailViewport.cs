/*
 * Creates the thumbnail list, then registers itself as the viewport of the nearest ScrollRect
 * above it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UniRx;

namespace Assemblies.Movie.List {
	public class ThumbnailViewport : ZennoVik.Assemblies.Core.Rect {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				return true;
			});
		}

		public override System.Collections.IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			Instantiate<ThumbnailList>();

			gameObject.GetComponentInParent<ScrollRect>().viewport = rect;
		}
	}
}
