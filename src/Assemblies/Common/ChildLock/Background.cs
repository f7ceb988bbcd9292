/*
 * Static backdrop for the child-lock screen, which the Container creates before the Content panel.
 * Beyond a prepare check that passes at once, it has no input handling or behavior of its own.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assemblies.Common.ChildLock
{
    public class Background : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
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
