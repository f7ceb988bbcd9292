/*
 * Text label showing one sub-category's name. The name is picked from a fixed table by main
 * category index and row index once both have been assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.SearchMovie
{
    public class SubCategoryName : Text
    {
        /// <summary>
        /// One row per main category, indexed by mainCategoryIndex. Row lengths 11, 3, 3, 1 and 5
        /// must stay equal to SubCategory.AMOUNTS, and an index outside its row throws when the
        /// label is prepared.
        /// </summary>
        private static readonly List<string[]> SUB_CATEGORY_NAMES = new List<string[]>() {
            new string[] {
                "はみがき",
                "トイレ",
                "じゅんばん",
                "おてつだい",
                "クッキング",
                "きがえ",
                "あいさつ",
                "しょくじ",
                "交通安全",
                "おかたづけ",
                "その他"
            },
            new string[] {
                "ひらがな",
                "かず・かたち",
                "英語"
            },
            new string[] {
                "世界名作劇場",
                "うた・おどり",
                "オリジナルアニメ"
            },
            new string[] {
                "サンリオピューロランド"
            },
            new string[] {
                "5分未満",
                "10分未満",
                "15分未満",
                "30分未満",
                "30分以上"
            }
        };
        /// <summary>
        /// -1 means not yet assigned, and the prepare step treats it as not ready.
        /// </summary>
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

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate() {
                if (mainCategoryIndex == -1 || index == -1) {
                    return false;
                }
                // For example, mainCategoryIndex 4 and index 0 select the first entry of the fifth
                // row. The lookup happens here rather than in the setters, so both indices may be
                // set in either order before preparation.
                text = SUB_CATEGORY_NAMES[mainCategoryIndex][index];
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
