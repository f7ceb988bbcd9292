/*
 * Result window for one category. During preparation it attaches a canvas group and waits until
 * that group exists. Perform builds the background, title, breadcrumbs and results, and the window
 * fades in after performing. Hide fades it out and then destroys it.
 */
using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Models;
using ZennoVik.Utilities;
using Models.Movie;
using ZennoVik.Tweens;

namespace Assemblies.Main.SearchMovie
{
    public class WindowResult : ZennoVik.Assemblies.Core.Rect
    {
        /// <summary>
        /// WindowResultBreadcrumbs reads this through GetComponentInParent, so it must be set
        /// before that child prepares.
        /// </summary>
        private CategoryType _categoryType;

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
                AddCanvasGroup(false, false, false);
                return true;
            });

            onPrepareDelegateList.Add(delegate() {
                // Holds preparation with false until the canvas group added by the previous step
                // is present.
                if (uCanvasGroup == null) {
                    return false;
                }
                return true;
            });

            didPerformDelegateList.Add(OnPerform);
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            Instantiate<WindowResultBackground>();
            Instantiate<WindowResultTitle>();
            Instantiate<WindowResultBreadcrumbs>();
            Instantiate<Results>();
        }

        private void OnPerform()
        {
            FadeIn(0.25f, EaseType.easeInOutSine, LoopType.none);
        }

        public void Hide()
        {
            this.sequence
                .InitOrLoad("HideResultWindow")
                .FadeOutWithWait(this, 0.5f, EaseType.easeInOutSine, LoopType.none)
                .Add(delegate() {
                    // Destruction is the last step of the sequence, so it runs only after the 0.5
                    // s fade-out has finished waiting.
                    Destroy(gameObject);
                })
                .Run();
        }
    }
}
