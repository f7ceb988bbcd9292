/*
 * Instruction image of the child-lock panel, created by Content; its prepare step always succeeds
 * and it adds no behavior of its own.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using UnityEngine;

namespace ZennoVik.UI.ChildLock
{
    public class TextTap : Image, IAssemblySprite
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
        }
    }
}
