/*
 * Ring of stars around the praise display that bursts outward. After a 1 s wait it becomes fully
 * opaque. It then grows to 1.5x and fades out, each over 0.5 s on a linear curve.
 */
namespace Assemblies.Common.Praise
{
    using System.Collections;
    using System.Collections.Generic;
    using ZennoVik.Assemblies;
    using ZennoVik.Assemblies.Core;
    using ZennoVik.Tweens;
    using UnityEngine;

    public class CorrectStarsAround : Image, IAssemblySprite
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

            this.sequence.InitOrLoad("Init")
                .Wait(1f)
                .Add(() => {
                    // Alpha is set to 1 right before the scale and fade steps. This gives the fade
                    // out a full starting opacity, whatever alpha the image had during the wait.
                    this.alpha = 1f;
                })
                .ScaleTo(
                    this,
                    Vector3.one * 1.5f,
                    0.5f,
                    EaseType.linear,
                    LoopType.none
                )
                .FadeOutWithWait(
                    this,
                    0.5f,
                    EaseType.linear,
                    LoopType.none
                )
                .Run();
        }
        #endregion
    }
}
