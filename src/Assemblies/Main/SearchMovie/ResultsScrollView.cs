/*
 * Adds a vertical-only ScrollRect with elastic bounds while preparing, then creates the viewport.
 * The viewport, list and scrollbar handle all find this ScrollRect through GetComponentInParent,
 * so it must exist before they perform.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;

namespace Assemblies.Main.SearchMovie {
	public class ResultsScrollView : ZennoVik.Assemblies.Core.Rect {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				gameObject.AddComponent<ScrollRect>((ScrollRect x) => {
						x.movementType = ScrollRect.MovementType.Elastic;
						x.horizontal = false;
						x.vertical = true;
					}
				);

				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			Instantiate<ResultsViewPort>();
		}
	}
}
