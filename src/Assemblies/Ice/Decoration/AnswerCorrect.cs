/*
 * The correct-answer mark created by AnswerBoard.SetCorrect. After the base Perform it attaches a
 * SpriteAnimation over the answer_correct_ images and plays the common OK sound.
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
    public class AnswerCorrect : ZennoVik.Assemblies.Core.Image, IAssemblySprite
    {
        public AnswerCorrect()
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

            // AnswerIncorrect mirrors this call with its own image prefix and 8 in place of 6.
            SpriteAnimation.AddComponentTo(this, "answer_correct_", 6, false, true);

            SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Common/SE_OK");
        }
    }
}
