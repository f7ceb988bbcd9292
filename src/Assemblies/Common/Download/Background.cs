/*
 * Backdrop for the download screen that takes pointer input without acting on it. After base setup
 * it registers handlers for press, release, click, drag, begin-drag and end-drag, and every one of
 * them does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Assemblies.Common.Download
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

            // The lambdas are empty, so registering them only makes this image a receiver of these
            // events.
            this.AddEventHandler(EventTriggerType.PointerDown, (eventData) => { });
            this.AddEventHandler(EventTriggerType.PointerUp, (eventData) => { });
            this.AddEventHandler(EventTriggerType.PointerClick, (eventData) => { });
            this.AddEventHandler(EventTriggerType.Drag, (eventData) => { });
            this.AddEventHandler(EventTriggerType.BeginDrag, (eventData) => { });
            this.AddEventHandler(EventTriggerType.EndDrag, (eventData) => { });
        }
    }
}
