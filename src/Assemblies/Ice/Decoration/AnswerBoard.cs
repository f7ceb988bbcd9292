/*
 * A board that plays a sound when shown and displays an answer image from the Ice subject sprite
 * sheet. SetAnswer records the answer name and shows it. SetCorrect and SetIncorrect each add the
 * matching animated mark with sortingOrder 2.
 */
using UnityEngine.EventSystems;
using ZennoVik.Tweens;
using ZennoVik.Behaviours;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;
using Models.Ice;
using System.Collections.Generic;

namespace Assemblies.Ice.Decoration
{
    public class AnswerBoard : ZennoVik.Assemblies.Core.Image, IAssemblySprite
    {
        public string answer = "";

        public AnswerBoard()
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

            SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Ice/Decoration/SE_ShowAnswerBoard");
        }

        public void SetAnswer(string answer)
        {
            this.answer = answer;

            // The answer string is used directly as the image name on the subject sheet, drawn at
            // 0.7 scale.
            var item = Instantiate<Common.Subject.Item>();
            item.spriteSheetName = "Ice/Subject/Parts01";
            item.scale = new UnityEngine.Vector3(0.7f, 0.7f);
            item.imageName = answer;
        }

        public void SetCorrect()
        {
            // The local named answer is the new mark, not the answer field.
            var answer = Instantiate<AnswerCorrect>();
            answer.sortingOrder = 2;
        }

        public void SetIncorrect()
        {
            var answer = Instantiate<AnswerIncorrect>();
            answer.sortingOrder = 2;
        }
    }
}
