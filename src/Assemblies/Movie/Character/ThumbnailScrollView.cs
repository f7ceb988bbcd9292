/*
 * Horizontal scroll view for the thumbnail strip. During preparation it sets its width to the
 * screen width minus 620 and adds an elastic, horizontal-only ScrollRect. After the base Perform
 * it creates a ThumbnailViewport, which finds this ScrollRect through its parents.
 */
using UnityEngine;
using UnityEngine.UI;
using Ionic.Zip;

using ZennoVik;
using ZennoVik.Libraries;

namespace Assemblies.Movie.Character
{
    public class ThumbnailScrollView : ZennoVik.Assemblies.Core.Rect
    {
        public ThumbnailScrollView()
        {
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
            {
                size = new Vector2(Root.instance.screenDimension.x - 620f, size.y);
                gameObject.AddComponent<ScrollRect>(x =>
                {
                    x.movementType = ScrollRect.MovementType.Elastic;
                    x.horizontal = true;
                    x.vertical = false;
                });

                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            Instantiate<ThumbnailViewport>();
        }
    }
}
