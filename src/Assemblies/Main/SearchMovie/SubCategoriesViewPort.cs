/*
 * Hosts the scrolling sub-category list for one main category. Preparation stays pending until
 * mainCategoryIndex is assigned, and then a mask is added. Perform then builds the list and its
 * scrollbar and makes this rect the viewport of the nearest ScrollRect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.SearchMovie
{
    public class SubCategoriesViewPort : ZennoVik.Assemblies.Core.Rect
    {
        private int _mainCategoryIndex = -1;

        public int mainCategoryIndex {
            get { return _mainCategoryIndex; }
            set {
                if (this._mainCategoryIndex != value) {
                    this._mainCategoryIndex = value;
                }
            }
        }

        public override void Prepare()
        {
            base.Prepare();

            // The step returns false until a caller assigns mainCategoryIndex, so the mask is
            // added only once the index is known.
            onPrepareDelegateList.Add(delegate() {
                if (mainCategoryIndex == -1) {
                    return false;
                }
                // MaskComponentを追加する
                ZennoVik.Behaviours.MaskedRect.AddComponentTo(this);
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // The list is handed the same main category index this viewport was given.
            SubCategoriesList list = Instantiate<SubCategoriesList>();
            list.mainCategoryIndex = this.mainCategoryIndex;
            Instantiate<SubCategoriesScrollbar>();

            // GetComponentInParent checks this object first and then its ancestors; with no
            // ScrollRect anywhere on that path it returns null and this line throws.
            gameObject.GetComponentInParent<ScrollRect>().viewport = rect;
        }
    }
}
