/*
 * Category window. It builds its background, title and main category buttons, then follows the
 * container's current main category index. It replaces the sub-category panel whenever the index
 * changes to a real value and removes it when the index returns to -1.
 */
using UnityEngine;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using UniRx;

namespace Assemblies.Main.SearchMovie
{
    public class WindowCategory : ZennoVik.Assemblies.Core.Rect
    {
        /// <summary>
        /// Assigned only in Perform, so Activate must not be called before Perform has reached that
        /// point.
        /// </summary>
        private MainCategories mainCategories;
        private SubCategories subCategories;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate() {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            Instantiate<WindowCategoryBackground>();
            Instantiate<WindowCategoryTitle>();
            mainCategories = Instantiate<MainCategories>();

            Container.instance.currentMainCategoryIndex.Subscribe(delegate(int mainCategoryIndex) {
                // -1 means no main category is selected, so the panel is removed without a
                // replacement.
                if (mainCategoryIndex == -1) {
                    if (subCategories != null) {
                        Destroy(subCategories.gameObject);
                    }
                } else {
                    ShowSubCategories(mainCategoryIndex);
                }
            });
        }

        public void Activate()
        {
            mainCategories.Activate();
        }

        private void ShowSubCategories(int mainCategoryIndex)
        {
            // The previous panel is destroyed first, so each change leaves a single sub-category
            // panel in this window.
            if (subCategories != null) {
                Destroy(subCategories.gameObject);
            }
            subCategories = Instantiate<SubCategories>();
            subCategories.mainCategoryIndex = mainCategoryIndex;
        }
    }
}
