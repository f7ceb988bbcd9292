/*
 * Content of the sub-category scroll list. It sizes itself from the number of sub-categories in
 * its main category and creates one SubCategory per slot. Each entry's type comes from the parent
 * category's type list. Then it registers itself as the ScrollRect content, scrolled to the top.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.SearchMovie {
	public class SubCategoriesList : ZennoVik.Assemblies.Core.Rect {
		private SubCategory[] categories;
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
				// Both -1 and -99 stop preparation here; only a real index can be used to read the
				// amounts table.
				if (mainCategoryIndex == -1 || mainCategoryIndex == -99) {
					return false;
				}

				// Each entry is 140 units tall, so a main category with 3 sub-categories gives a
				// height of 420.
				size = new Vector2(size.x, 140f * SubCategory.AMOUNTS[mainCategoryIndex]);

				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			categories = new SubCategory[SubCategory.AMOUNTS[mainCategoryIndex]];

			for (int i = 0; i < categories.Length; i++) {
				categories[i] = Instantiate<SubCategory>();
				categories[i].mainCategoryIndex = mainCategoryIndex;
				// The type is found in two steps. The main index picks a parent category type, and
				// that type's list is then read at position i. That list therefore needs at least
				// as many entries as AMOUNTS gives.
				categories[i].categoryType = Models.Movie.Base.CATEGORY_TYPE_LIST_MAP[MainCategories.PARENT_CATEGORY_TYPE_LIST[mainCategoryIndex]][i];
				categories[i].index = i;
			}

			gameObject.GetComponentInParent<ScrollRect>().content = rect;
			gameObject.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 1f;
		}
	}
}
