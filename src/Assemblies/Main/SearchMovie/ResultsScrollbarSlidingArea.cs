/*
 * Sliding area of the result list scrollbar. It lays itself out inside its parent, then creates
 * the handle.
 */
using UnityEngine;
using System.Collections;

using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;

namespace Assemblies.Main.SearchMovie {
	public class ResultsScrollbarSlidingArea : ZennoVik.Assemblies.Core.Rect {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				rect.anchorMin = new Vector2(0f, 0f);
				rect.anchorMax = new Vector2(1f, 1f);

				// Stretched anchors with a sizeDelta of -20 make the area 20 units smaller than
				// its parent on each axis. This balances the handle's +20.
				rect.sizeDelta = new Vector2(-20f, -20f);

				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			Instantiate<ResultsScrollbarHandle>();
		}
	}
}
