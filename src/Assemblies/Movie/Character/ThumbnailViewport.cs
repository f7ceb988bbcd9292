/*
 * Viewport for the thumbnail ScrollRect, sized during preparation to the same width as its scroll
 * view, the screen width minus 620.
 */
using UnityEngine;
using UnityEngine.UI;

using DAO;
using ZennoVik.Libraries;
using UniRx;

namespace Assemblies.Movie.Character
{
    public class ThumbnailViewport : ZennoVik.Assemblies.Core.Rect
    {
        public ThumbnailViewport()
        {
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
            {
                size = new Vector2(Root.instance.screenDimension.x - 620f, size.y);

                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // The ThumbnailList is created first. The ScrollRect is then found by searching this
            // object and its ancestors, so this viewport must sit under an object that holds one.
            Instantiate<ThumbnailList>();

            // Viewportを設定
            gameObject.GetComponentInParent<ScrollRect>().viewport = rect;
        }
    }
}
