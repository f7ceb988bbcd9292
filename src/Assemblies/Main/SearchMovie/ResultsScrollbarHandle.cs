/*
 * Handle of the result list scrollbar. It stretches across its sliding area. After performing, it
 * becomes the handle of the enclosing Scrollbar, sets that Scrollbar to run top to bottom, and
 * attaches it to the ScrollRect as its vertical scrollbar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using ZennoVik.Behaviours;

namespace Assemblies.Main.SearchMovie {
	public class ResultsScrollbarHandle : ZennoVik.Assemblies.Core.Rect {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				rect.anchorMin = new Vector2(0f, 0f);
				rect.anchorMax = new Vector2(1f, 1f);

				rect.anchoredPosition = new Vector2(0f, 0f);
				// With anchors stretched to the parent, a sizeDelta of 20 × 20 makes the handle 20
				// units larger than the sliding area on each axis.
				rect.sizeDelta = new Vector2(20f, 20f);

				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			gameObject.GetComponentInParent<Scrollbar>().handleRect = rect;
			gameObject.GetComponentInParent<Scrollbar>().direction = Scrollbar.Direction.TopToBottom;
			gameObject.GetComponentInParent<ScrollRect>().verticalScrollbar = gameObject.GetComponentInParent<Scrollbar>();
		}
	}
}
