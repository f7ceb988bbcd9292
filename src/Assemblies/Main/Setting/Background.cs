/*
 * Background sprite of the settings screen with no behaviour of its own: its prepare step succeeds
 * at once and Perform only runs the base.
 */
using UnityEngine;
using System.Collections.Generic;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Setting
{
    public class Background : Image, IAssemblySprite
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
