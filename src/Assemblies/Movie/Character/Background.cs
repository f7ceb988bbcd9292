/*
 * Background image created by the character Container; Prepare adds a delegate that always returns
 * true and Perform only runs the base coroutine.
 */
using System.Collections;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Movie.Character
{
    public class Background: ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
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
