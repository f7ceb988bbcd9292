/*
 * An image button that, once the base Perform has finished, listens for pointer presses. A press
 * plays a select sound, snaps the button smaller, then springs it back and moves the container to
 * its next phase. Show fades the button in over a quarter second.
 */
namespace Assemblies.Common.NewArrivalShelf
{
    using ZennoVik.Assemblies.Core;
    using ZennoVik.Tweens;
    using Base = ZennoVik.Assemblies.Core.Base;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.EventSystems;
    public class ButtonNext : Image, IAssemblySprite
    {
        public ButtonNext() : base()
        {
        }

        public override void Prepare()
        {
            base.Prepare();
            this.onPrepareDelegateList.Add(delegate {
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return this.StartCoroutine(base.Perform());
            // The handler is registered only after the base coroutine completes.
            base.AddEventHandler(EventTriggerType.PointerDown, new ZennoVik.Assemblies.Core.Rect.OnPointerEventDelegate(this.OnPointerDown));
        }

        public void Show()
        {
            base.FadeIn(0.25f, EaseType.linear, LoopType.none);
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            // Cleared before the sequence starts and never set back here.
            base.eventReceivable = false;
            base.sequence.InitOrLoad("PointerDownNextButton", false, -1).PlaySE("Common/SE_Select_01", null, false).Add(delegate {
                // The button snaps to 0.7 scale, and the next step tweens it to 0.9 over 0.5
                // seconds with elastic easing before the phase change runs.
                base.scale = new Vector3(0.7f, 0.7f, 1f);
            }).ScaleToWithWait(this, new Vector3(0.9f, 0.9f, 1f), 0.5f, EaseType.easeOutElastic, LoopType.none).Add(delegate{
                Container.instance.PhaseToNext();
            }).Run();
        }
    }
}
