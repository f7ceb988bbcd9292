/*
 * Empty rect created by the character Container next to the thumbnail list; its prepare delegate
 * always returns true and Perform only runs the base coroutine.
 */
using System.Collections;
using UnityEngine.EventSystems;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Movie.Character
{
    public class ThumbnailListBlocker: ZennoVik.Assemblies.Core.Rect
    {
        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
                    return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
