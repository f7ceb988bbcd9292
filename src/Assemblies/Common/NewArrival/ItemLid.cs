/*
 * Tappable lid that wobbles to draw a tap and, on the first press, hands control to
 * Container.OpenLid. Its events are turned off before the call, so later presses do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;

namespace Assemblies.Common.NewArrival
{
    public class ItemLid : Image, IAssemblySprite
    {
        public ItemLid()
            : base()
        {
            
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate()
            {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // Settles to angle 0 in 0.1 s, pauses 0.3 s and plays the lid sound, then swings to 5,
            // -5, 5 and -5 degrees, 0.2 s each, with each swing waiting for the last.
            sequence.Init("Init", true, -1)
                .RotateToZWithWait(this, 0.0f, 0.1f, EaseType.linear, LoopType.none)
                .Wait(0.3f)
                .Add(delegate ()
                {
                    ResourceLoader.instance.PlaySE("Common/NewArrival/SE_Lid", false);
                })
                .RotateToZWithWait(this, 5.0f, 0.2f, EaseType.linear, LoopType.none)
                .RotateToZWithWait(this, -5.0f, 0.2f, EaseType.linear, LoopType.none)
                .RotateToZWithWait(this, 5.0f, 0.2f, EaseType.linear, LoopType.none)
                .RotateToZWithWait(this, -5.0f, 0.2f, EaseType.linear, LoopType.none)
                .Run();

            // The press handler is added only after the wobble has started.
            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        void OnPointerDown(PointerEventData eventData)
        {
            // Turning off events first keeps a second press from calling OpenLid again.
            eventReceivable = false;

            ResourceLoader.instance.PlaySE("Common/SE_Select_01", true);
            // Stops the wobble where it is; OpenLid then rotates the lid back to 0.
            sequence.StopAllCoroutines();

            Container.instance.OpenLid();
        }
    }
}
