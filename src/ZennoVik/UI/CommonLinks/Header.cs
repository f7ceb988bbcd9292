/*
 * Header image of the links panel, with only the base Image setup and a prepare check that always
 * passes.
 */
using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;

namespace ZennoVik.UI.CommonLinks
{
    public class Header : Image, IAssemblySprite
    {
        #region IAssemblySprite

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(() =>
            {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
        #endregion
    }
}
