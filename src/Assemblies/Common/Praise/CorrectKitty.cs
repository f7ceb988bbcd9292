/*
 * Kitty figure of the praise display that plays a frame animation and then pops in size. Perform
 * attaches a sprite animation built from the "correct_kitty_" prefix with a count of 2. It then
 * waits 0.25 s, grows to 1.5x over 0.5 s, and snaps back to 1x over 0.1 s.
 */
namespace Assemblies.Common.Praise
{
    using System.Collections;
    using System.Collections.Generic;
    using ZennoVik.Assemblies;
    using ZennoVik.Assemblies.Core;
    using ZennoVik.Behaviours;
    using ZennoVik.Tweens;
    using UnityEngine;

    public class CorrectKitty : Image, IAssemblySprite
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

            SpriteAnimation.AddComponentTo(
                this,
                "correct_kitty_",
                2
            );

            // Each ScaleToWithWait step waits for its own tween to finish, so the shrink starts
            // only after the grow. The pop therefore ends 0.25 + 0.5 + 0.1 = 0.85 s after Perform.
            this.sequence.InitOrLoad("Init")
                .Wait(0.25f)
                .ScaleToWithWait(
                    this,
                    Vector3.one * 1.5f,
                    0.5f,
                    EaseType.easeOutSine,
                    LoopType.none
                )
                .ScaleToWithWait(
                    this,
                    Vector3.one * 1f,
                    0.1f,
                    EaseType.easeInSine,
                    LoopType.none
                )
                .Run();
        }
        #endregion
    }
}
