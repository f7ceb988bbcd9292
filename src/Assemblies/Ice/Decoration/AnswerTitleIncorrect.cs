/*
 * A sprite that swings down into place and then falls away. Each step pairs a tilt with a 0.25 s
 * drop, from Y 900 to 600, 300 and 0. The tilt alternates 15, -15, 15 and -10, while the pauses
 * between steps shrink from 0.2 s to 0.1 s and 0.05 s.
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
    public class AnswerTitleIncorrect : ZennoVik.Assemblies.Core.Image, IAssemblySprite
    {
        public AnswerTitleIncorrect()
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

            // After resting 0.75 s at Y 0 it dips to -10, then moves linearly to -2000 in 0.5 s.
            // The last -10 tilt is never undone.
            sequence
            .InitOrLoad("Init")
            .RotateToZ(this, 15, 0.25f, EaseType.easeInOutSine)
            .MoveToYWithWait(this, 900, 0.25f, EaseType.easeInOutSine)
            .Wait(0.2f)
            .RotateToZ(this, -15, 0.25f, EaseType.easeInOutSine)
            .MoveToYWithWait(this, 600, 0.25f, EaseType.easeInOutSine)
            .Wait(0.1f)
            .RotateToZ(this, 15, 0.25f, EaseType.easeInOutSine)
            .MoveToYWithWait(this, 300, 0.25f, EaseType.easeInOutSine)
            .Wait(0.05f)
            .RotateToZ(this, -10, 0.25f, EaseType.easeInOutSine)
            .MoveToYWithWait(this, 0, 0.25f, EaseType.easeInOutSine)
            .Wait(0.75f)
            .MoveToYWithWait(this, -10, 0.25f, EaseType.easeOutSine)
            .MoveToYWithWait(this, -2000, 0.5f, EaseType.linear)
            .Run();
        }
    }
}
