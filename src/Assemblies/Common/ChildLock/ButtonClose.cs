/*
 * Close button of the child-lock panel, which listens for pointer-down after base setup. The first
 * press stops it from receiving events and asks the Container to close without unlocking.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Assemblies.Common.ChildLock
{
    public class ButtonClose : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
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

            this.AddEventHandler(EventTriggerType.PointerDown, this.OnPointerDown);
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            // Turning off event receipt first keeps a second press from calling DidClose again.
            this.DeactivateEventReceivable();

            Container.instance.DidClose();
        }
    }
}
