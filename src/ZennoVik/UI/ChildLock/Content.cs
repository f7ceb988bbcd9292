/*
 * Main panel of the child lock. After the base Perform, it creates the close button, the title,
 * the tap text and the TextColor showing the Container's target color. It then creates one
 * ButtonStar for each entry of Container.starColorList, passing each its slot index in list order.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.UI.ChildLock
{
    public class Content : Image, IAssemblySprite
    {
        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() => {
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            Instantiate<ButtonClose>();
            Instantiate<ContentTitle>();
            Instantiate<TextTap>();

            TextColor textColor = Instantiate<TextColor>();
            textColor.starColor = Container.instance.starColor;

            int index = 0;
            foreach (Container.StarColor starColor in Container.starColorList) {
                ButtonStar buttonStar = Instantiate<ButtonStar>();
                buttonStar.index = index;
                buttonStar.starColor = starColor;
                index++;
            }
        }
    }
}
