/*
 * Panel of sub-categories for one main category. Once its index is set, it adds a canvas group. It
 * then creates a background and a scroll view, passing the index down, and becomes fully opaque
 * after performing.
 */
using UnityEngine;
using System.Collections;

using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Utilities;

namespace Assemblies.Main.SearchMovie {
	public class SubCategories : ZennoVik.Assemblies.Core.Rect {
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
				// -1 means no main category has been assigned yet, so no canvas group is added.
				if (mainCategoryIndex == -1) {
					return false;
				}

				AddCanvasGroup();

				return true;
			} );

			onPrepareDelegateList.Add(() => {
				// A separate step that reports false until uCanvasGroup is present.
				if (uCanvasGroup == null) {
					return false;
				}

				return true;
			} );

			didPerformDelegateList.Add(OnPerform);
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			Instantiate<SubCategoriesBackground>();

			SubCategoriesScrollView scrollView = Instantiate<SubCategoriesScrollView>();
			scrollView.mainCategoryIndex = mainCategoryIndex;
		}

		/// <summary>
		/// Registered in didPerformDelegateList, so the panel's alpha is set to 1 only after
		/// Perform has created its children.
		/// </summary>
		private void OnPerform() {
			alpha = 1f;
		}
	}
}
