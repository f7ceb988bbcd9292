/*
 * Image naming the target color. Content sets starColor, and the prepare step waits until it is
 * non-zero, then picks the text_ sprite for that color in lower case, such as text_pink.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using UnityEngine;

namespace ZennoVik.UI.ChildLock
{
    public class TextColor : Image, IAssemblySprite
    {
        public Container.StarColor starColor;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() => {
                if (default(Container.StarColor) == starColor) {
                    return false;
                }
                imageName = "text_{0}".Sprintf(starColor.ToString().ToLower());
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
