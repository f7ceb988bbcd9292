/*
 * One tappable row in the sub-category list. It waits for its main category and row indices,
 * stacks itself vertically by row, and adds a background and a name label. On press it plays a
 * select sound and asks the container to show the result window for its categoryType.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using Models.Movie;
using ZennoVik.Tweens;

namespace Assemblies.Main.SearchMovie
{
    public class SubCategory : ZennoVik.Assemblies.Core.Rect
    {
        private CategoryType _categoryType;
        /// <summary>
        /// Row counts per main category, in the same order and with the same sizes (11, 3, 3, 1, 5)
        /// as the name rows in SubCategoryName.
        /// </summary>
        public static readonly int[] AMOUNTS = { 11, 3, 3, 1, 5 };
        /// <summary>
        /// Negative because rows run downward, so the first row sits 20 units below the top.
        /// </summary>
        private static readonly float OFFSET_Y = 20f * -1f;
        private int _mainCategoryIndex = -1;
        private int _index = -1;

        public int mainCategoryIndex {
            get { return _mainCategoryIndex; }
            set {
                if (this._mainCategoryIndex != value) {
                    this._mainCategoryIndex = value;
                }
            }
        }
        public int index {
            get { return _index; }
            set {
                if (this._index != value) {
                    this._index = value;
                }
            }
        }
        public CategoryType categoryType {
            get { return _categoryType; }
            set {
                if (this._categoryType != value) {
                    this._categoryType = value;
                }
            }
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate() {
                if (mainCategoryIndex == -1 || index == -1) {
                    return false;
                }
                // Rows are 140 units apart and keep their x; for index 3 the y is -20 - 140 * 3 =
                // -440.
                position = new Vector2(position.x, OFFSET_Y - 140f * index);
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            Instantiate<SubCategoryBackground>();
            // The label gets both indices so that it can look up its own text in SubCategoryName's
            // table.
            SubCategoryName categoryName = Instantiate<SubCategoryName>();
            categoryName.mainCategoryIndex = this.mainCategoryIndex;
            categoryName.index = this.index;

            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            this.sequence
                .InitOrLoad("PointerDownSubCategory")
                .PlaySE("Common/SE_Select_01")
                .Add(delegate() {
                    // categoryType is never assigned inside this class, so whatever creates the
                    // row must set it before a press; otherwise the enum's default value is sent.
                    Container.instance.ShowResultWindow(this.categoryType);
                })
                .Run();
        }
    }
}
