/*
 * Description text that, during prepare, takes its wording from the localized string for the key
 * ChildLock.Description.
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
    public class ContentDescription : ZennoVik.Assemblies.Core.Text
    {
        public override void Prepare()
        {
            base.Prepare();

            this.onPrepareDelegateList.Add(() =>
            {
                this.text = ZennoVik.Libraries.I18N.GetString("ChildLock.Description");

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return this.StartCoroutine(base.Perform());
        }
    }
}
