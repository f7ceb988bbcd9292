/*
 * Vertical scroll view for the sub-category list. Once it has a main category index, it adds an
 * elastic, vertical-only ScrollRect. It then creates the viewport and passes the index on to it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;

namespace Assemblies.Main.SearchMovie {
	public class SubCategoriesScrollView : ZennoVik.Assemblies.Core.Rect {
		private int _mainCategoryIndex = -1;

		public int mainCategoryIndex {
			set {
				if (_mainCategoryIndex != value) {
					_mainCategoryIndex = value;
				}
			}

			get {
				return _mainCategoryIndex;
			}
		}

		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				// Until SubCategories sets the index, -1 keeps the ScrollRect from being added.
				if (mainCategoryIndex == -1) {
					return false;
				}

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

			SubCategoriesViewPort viewPort = Instantiate<SubCategoriesViewPort>();
			// The index is forwarded right after creation, the same way SubCategories hands it to
			// this view.
			viewPort.mainCategoryIndex = mainCategoryIndex;
		}
	}
}
