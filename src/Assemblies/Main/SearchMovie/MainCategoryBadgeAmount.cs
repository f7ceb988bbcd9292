/*
 * Shows a main category's movie count as text. The category must be assigned before preparation,
 * because the prepare step reads its movieAmounts.
 */
using UnityEngine;
using System.Collections;


namespace Assemblies.Main.SearchMovie {
	public class MainCategoryBadgeAmount : ZennoVik.Assemblies.Core.Text {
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
				// With no category assigned there is no count to show, so this step sets no text
				// and reports false.
				if (category == null) {
					return false;
				}

				text = category.movieAmounts.ToString();

				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
		}
	}
}
