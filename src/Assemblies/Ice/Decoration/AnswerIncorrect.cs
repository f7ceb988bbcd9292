/*
 * The incorrect-answer mark created by AnswerBoard.SetIncorrect. After the base Perform it
 * attaches a SpriteAnimation over the answer_incorrect_ images and plays the common NG sound.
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
    public class AnswerIncorrect : ZennoVik.Assemblies.Core.Image, IAssemblySprite
    {
        public AnswerIncorrect()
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

            // Same call shape as AnswerCorrect, differing only in the image prefix and in passing
            // 8 rather than 6.
            SpriteAnimation.AddComponentTo(this, "answer_incorrect_", 8, false, true);

            SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Common/SE_NG");
        }
    }
}
