/*
 * Title sprite of the category window; its prepare step succeeds immediately and Perform only runs
 * the base image behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using ZennoVik.Utilities;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.SearchMovie
{
    public class WindowCategoryTitle : Image, IAssemblySprite
    {
        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate() {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
