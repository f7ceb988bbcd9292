/*
 * Masked viewport of the result list. It adds a MaskedRect while preparing, then creates the list
 * and the scrollbar. Last, it registers itself as the viewport of the enclosing ScrollRect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using ZennoVik.Behaviours;

namespace Assemblies.Main.SearchMovie {
	public class ResultsViewPort : ZennoVik.Assemblies.Core.Rect {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				MaskedRect.AddComponentTo(this);

				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			Instantiate<ResultsList>();
			Instantiate<ResultsScrollbar>();

			gameObject.GetComponentInParent<ScrollRect>().viewport = rect;
		}
	}
}
