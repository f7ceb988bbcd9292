/*
 * Image-based assembly with no behaviour of its own: its preparation step only reports true, and
 * Perform just waits for the base image Perform to finish.
 */
using UnityEngine;

using ZennoVik.Libraries;

namespace Assemblies.Movie.Character
{
    public class ThumbnailListFrame : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public ThumbnailListFrame()
        {
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
            {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
