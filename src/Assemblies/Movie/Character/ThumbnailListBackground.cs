/*
 * Raw-image background behind the thumbnail list, created by the character Container; its prepare
 * delegate always returns true and Perform only runs the base coroutine.
 */
using System.Collections;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Movie.Character
{
    public class ThumbnailListBackground: ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblyRawImage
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
