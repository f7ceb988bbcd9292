/*
 * Hint image shown until the lid is tapped. After the base setup it fades in over 1 s and then out
 * over 1 s, and each step waits for its tween. Container.OpenLid destroys it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Common.NewArrival
{
    public class Finger : Image, IAssemblySprite
    {
        public Finger()
            : base()
        {
            
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate()
            {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            sequence.Init("Init", true, -1)
                .FadeInWithWait(this, 1.0f, EaseType.easeInOutSine, LoopType.none)
                .FadeOutWithWait(this, 1.0f, EaseType.easeInOutSine, LoopType.none)
                .Run();
        }
    }
}
