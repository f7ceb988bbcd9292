/*
 * Label image of the praise display that enters after the kitty has started. It waits 0.75 s,
 * fades in over 0.25 s, and moves up by 300 units over 0.5 s with a bouncing ease.
 */
namespace Assemblies.Common.Praise
{
    using System.Collections;
    using System.Collections.Generic;
    using ZennoVik.Assemblies;
    using ZennoVik.Assemblies.Core;
    using ZennoVik.Tweens;
    using UnityEngine;

    public class CorrectLabel : Image, IAssemblySprite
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

            // MoveByY shifts the label by 300 units from wherever it is when the step starts. Its
            // final place is therefore its starting y plus 300, not a fixed point.
            this.sequence.InitOrLoad("Init")
                .Wait(0.75f)
                .FadeIn(
                    this,
                    0.25f,
                    EaseType.linear,
                    LoopType.none
                )
                .MoveByYWithWait(
                    this,
                    300f,
                    0.5f,
                    EaseType.easeOutBounce,
                    LoopType.none
                )
                .Run();
        }
        #endregion
    }
}
