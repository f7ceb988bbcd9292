/*
 * Background sprite for the result window: its prepare step succeeds at once and Perform adds
 * nothing beyond the base image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;

namespace Assemblies.Main.SearchMovie
{
    public class WindowResultBackground : ZennoVik.Assemblies.Core.Image, IAssemblySprite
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
