/*
 * Title text of the child-lock panel, set during prepare from the localized string for
 * ChildLock.Title. Perform adds nothing beyond the base routine.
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
    public class ContentTitle : ZennoVik.Assemblies.Core.Text
    {
        public override void Prepare()
        {
            base.Prepare();

            this.onPrepareDelegateList.Add(() =>
            {
                this.text = ZennoVik.Libraries.I18N.GetString("ChildLock.Title");

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return this.StartCoroutine(base.Perform());
        }
    }
}
