/*
 * Label naming the color to tap, looked up during prepare as a localized string keyed by the
 * Container's chosen color, for example ChildLock.RibbonColor.Blue.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assemblies.Common.ChildLock
{
    public class ContentRibbonColor : ZennoVik.Assemblies.Core.Text
    {
        public override void Prepare()
        {
            base.Prepare();

            this.onPrepareDelegateList.Add(() =>
            {
                // Needs the color the Container picks in its own prepare step, before it creates
                // Content.
                this.text = ZennoVik.Libraries.I18N.GetString("ChildLock.RibbonColor.{0}".Sprintf(new object[] { Container.instance.ribbonColor.ToString() }));

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return this.StartCoroutine(base.Perform());
        }
    }
}
