/*
 * Star image of the praise display that pulses once. After a 1 s wait it grows to 1.5x over 0.25 s
 * and then returns to 1x over 0.25 s, both on a linear curve.
 */
namespace Assemblies.Common.Praise
{
    using System.Collections;
    using System.Collections.Generic;
    using ZennoVik.Assemblies;
    using ZennoVik.Assemblies.Core;
    using ZennoVik.Tweens;
    using UnityEngine;

    public class CorrectStars : Image, IAssemblySprite
    {
        #region valvovel.assemblies.sprite implements
        public override void Prepare()
        {
            base.Prepare();
            this.onPrepareDelegateList.Add(() => {
                return true;
            });
        }
        #endregion

        #region valvovel.assemblies implements
        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // Both scale steps wait for their tween, so the pulse runs from 1 s to 1.5 s after
            // Perform. That start lines up with the surrounding stars, which also wait 1 s before
            // they burst.
            this.sequence.InitOrLoad("Init")
                .Wait(1f)
                .ScaleToWithWait(
                    this,
                    Vector3.one * 1.5f,
                    0.25f,
                    EaseType.linear,
                    LoopType.none
                )
                .ScaleToWithWait(
                    this,
                    Vector3.one,
                    0.25f,
                    EaseType.linear,
                    LoopType.none
                )
                .Run();
        }
        #endregion
    }
}
