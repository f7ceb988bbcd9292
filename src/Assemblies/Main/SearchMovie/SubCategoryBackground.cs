/*
 * Plain sprite behind a sub-category row: its single prepare step succeeds at once, and Perform
 * adds nothing beyond the base image behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ZennoVik.Utilities;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.SearchMovie
{
    public class SubCategoryBackground : ZennoVik.Assemblies.Core.Image, IAssemblySprite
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
