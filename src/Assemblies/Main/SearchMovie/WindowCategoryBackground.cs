/*
 * Background sprite of the category window with no behaviour of its own: its prepare step is ready
 * at once and Perform only runs the base.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ZennoVik.Utilities;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.SearchMovie
{
    public class WindowCategoryBackground : ZennoVik.Assemblies.Core.Image, IAssemblySprite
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
