/*
 * A sprite image with no behaviour of its own. Prepare adds a delegate that only returns true, and
 * Perform only waits for the base Perform, so everything it shows comes from the base Image setup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using ZennoVik.Behaviours;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;
using Models.Ice;
using System.Collections.Generic;

namespace Assemblies.Ice.Decoration
{
    public class AnswerTitle : ZennoVik.Assemblies.Core.Image, IAssemblySprite
    {
        public AnswerTitle()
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
