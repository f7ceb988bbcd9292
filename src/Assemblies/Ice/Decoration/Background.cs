/*
 * Background raw image for the Decoration screen. Prepare adds a delegate that only returns true,
 * and Perform only waits for the base Perform, so it adds nothing beyond the base Image.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Tweens;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;
using Models.Ice;

namespace Assemblies.Ice.Decoration
{
    public class Background : ZennoVik.Assemblies.Core.Image, IAssemblyRawImage
    {
        public Background()
        {
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() => {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
