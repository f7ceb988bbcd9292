/*
 * Raw-image dialog backdrop with no setup of its own; Container assigns its colour and alpha right
 * after creating it.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.UI.Dialog
{
    public class Background : Image, IAssemblyRawImage
    {
        #region IAssemblyRawImage

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(() =>
            {
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }

        #endregion
    }
}
