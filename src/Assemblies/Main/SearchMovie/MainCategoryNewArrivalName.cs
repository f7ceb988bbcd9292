/*
 * Text label for the New Arrival entry. It sets no text of its own, and its prepare step always
 * reports true.
 */
using UnityEngine;
using System.Collections;

using ZennoVik.Behaviours;

namespace Assemblies.Main.SearchMovie {
	public class MainCategoryNewArrivalName : ZennoVik.Assemblies.Core.Text {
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
