/*
 * Container for the movie search results. After its base perform, it creates the scroll view,
 * which in turn builds the viewport, the list and the scrollbar.
 */
using UnityEngine;
using System.Collections;

using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;

namespace Assemblies.Main.SearchMovie {
	public class Results : ZennoVik.Assemblies.Core.Rect {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			Instantiate<ResultsScrollView>();
		}
	}
}
