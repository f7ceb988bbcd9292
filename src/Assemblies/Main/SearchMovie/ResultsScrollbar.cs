/*
 * Holder for the result list's scrollbar. It creates only the sliding area; the handle inside that
 * area later links a Scrollbar to the ScrollRect.
 */
using UnityEngine;
using System.Collections;

using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;

namespace Assemblies.Main.SearchMovie {
	public class ResultsScrollbar : ZennoVik.Assemblies.Core.Rect {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			Instantiate<ResultsScrollbarSlidingArea>();
		}
	}
}
