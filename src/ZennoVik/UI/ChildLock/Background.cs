/*
 * Raw-image backdrop of the child-lock panel, created by Container.Perform; its prepare step
 * always succeeds and it adds nothing to the base Image behavior.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.UI.ChildLock
{
    public class Background : Image, IAssemblyRawImage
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
