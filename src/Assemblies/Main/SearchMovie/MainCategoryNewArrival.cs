/*
 * Builds the New Arrival entry of the main category column. It takes a fixed position while
 * preparing, then creates its background and label. A single tap plays the select sound and opens
 * the new-arrival window through the shared Container.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.EventSystems;
using UniRx;

using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;

namespace Assemblies.Main.SearchMovie {
	public class MainCategoryNewArrival : ZennoVik.Assemblies.Core.Rect {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				position = new Vector2(0f, 410f);

				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			Instantiate<MainCategoryNewArrivalBackground>();
			Instantiate<MainCategoryNewArrivalName>();

			this.OnSingleTapAsObservable().Subscribe(OnSingleTap);
		}

		private void OnSingleTap(PointerEventData eventData) {
			sequence.InitOrLoad("SingleTapMainCategoryNewArrival")
				.PlaySE("Common/SE_Select_01")
				.Add(() => {
					// The main category index is set to -1, the same unset value the components
					// here start from, before the window is opened.
					Container.instance.currentMainCategoryIndex.Value = -1;

					Container.instance.ShowNewArrivalWindow();
			} )
				.Run();
		}
	}
}
