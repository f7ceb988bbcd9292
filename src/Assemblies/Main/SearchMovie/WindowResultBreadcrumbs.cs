/*
 * Breadcrumb text for the result window, chosen from the categoryType of the nearest enclosing
 * WindowResult.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using Models.Movie;

namespace Assemblies.Main.SearchMovie
{
    public class WindowResultBreadcrumbs : ZennoVik.Assemblies.Core.Text
    {
        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate() {
                // Needs a WindowResult on this object or an ancestor; otherwise
                // GetComponentInParent returns null and this throws.
                switch (this.GetComponentInParent<WindowResult>().categoryType) {
                    // New arrivals get a fixed label; every other type is looked up in
                    // CATEGORY_NAME_MAP.
                    case CategoryType.NewArrival:
                        text = "新着動画";
                        break;
                    default:
                        text = Models.Movie.Base.CATEGORY_NAME_MAP[this.GetComponentInParent<WindowResult>().categoryType];
                        break;
                }
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
