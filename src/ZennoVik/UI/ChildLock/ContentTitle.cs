/*
 * Title image of the child-lock panel; its prepare step always succeeds and it adds nothing to the
 * base Image behavior.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.UI.ChildLock
{
    public class ContentTitle : Image, IAssemblySprite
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
