/*
 * Turntable picture declared as a raw-image assembly. It adds a prepare check that passes at once,
 * and Perform just runs the base routine.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assemblies.Cake.RubCream
{
    public class TurnTable : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblyRawImage
    {
        public override void Prepare()
        {
            base.Prepare();

            this.onPrepareDelegateList.Add(() =>
            {
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return this.StartCoroutine(base.Perform());
        }
    }
}
