/*
 * Labels a main category with a name looked up by the category's index. Toggle recolours the label
 * when the selection changes.
 */
using UnityEngine;
using System.Collections;

using ZennoVik;
using ZennoVik.Behaviours;
using ZennoVik.Utilities;

namespace Assemblies.Main.SearchMovie {
	public class MainCategoryName : ZennoVik.Assemblies.Core.Text {
		/// <summary>
		/// Names are read by MainCategory.index, so index 0 takes the first entry. The index must
		/// stay within the five entries.
		/// </summary>
		private static readonly string[] MAIN_CATEGORY_NAMES = {"しつけ／トレーニング", "幼児からのお勉強", "おはなし／うた・おどり", "ライブショー／その他", "再生時間"};

		private MainCategory _category;

		public MainCategory category {
			set {
				if (_category != value) {
					_category = value;
				}
			}

			get {
				return _category;
			}
		}

		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				if (category == null) {
					return false;
				}

				// This runs only once a category is set, so the lookup never reads a null
				// category.
				text = MAIN_CATEGORY_NAMES[category.index];

				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
		}

		/// <summary>
		/// A selected label uses the ffffff colour and an unselected one uses 5d5d5d. Both values
		/// are parsed each time Toggle is called.
		/// </summary>
		public void Toggle(bool selecting) {
			if (selecting) {
				color = ColorParser.RGB("ffffff");
			} else {
				color = ColorParser.RGB("5d5d5d");
			}
		}
	}
}
