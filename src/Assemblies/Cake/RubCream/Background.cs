/*
 * Raw-image piece with no behaviour beyond the base class: its prepare check always reports ready
 * and Perform only runs the base routine.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Cake.RubCream 
{
    public class Background : Image, IAssemblyRawImage 
    {
        public override void Prepare()
        {
            base.Prepare();

            #region OnPrepareDelegate
            onPrepareDelegateList.Add(delegate
            {
                return true;
            });
            #endregion
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

        }
    }
}
