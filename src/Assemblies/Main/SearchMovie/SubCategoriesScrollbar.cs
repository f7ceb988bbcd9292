/*
 * Holder for the sub-category list's scrollbar. It creates only the sliding area, whose handle
 * later links a Scrollbar to the ScrollRect.
 */
using UnityEngine;
using System.Collections;

using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;

namespace Assemblies.Main.SearchMovie {
	public class SubCategoriesScrollbar : ZennoVik.Assemblies.Core.Rect {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			Instantiate<SubCategoriesScrollbarSlidingArea>();
		}
	}
}
