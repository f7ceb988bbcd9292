/*
 * The reward screen's end button fades and scales in. On a press it deactivates the container's
 * buttons, plays a select sound and a pop animation, and passes the tap to
 * Container.OnTapButtonEnd.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Common.Reward {
    public class ButtonEnd : Image, IAssemblySprite {

        public ButtonEnd() {
        }

        override public void Prepare() {
			base.Prepare();

			this.onPrepareDelegateList.Add(() => {
                return true;
            });
        }

        override public IEnumerator Perform() {
            yield return StartCoroutine(base.Perform());

            this.AddEventHandler(EventTriggerType.PointerDown, this.OnPointerDown);
            this.Show();
        }

        private void Show() {
            this.sequence.
                InitOrLoad("ShowEndButton").
                FadeIn(this, 0.5f, EaseType.easeInOutSine).
                ScaleToWithWait(this, Vector3.one, 0.5f, EaseType.easeOutBack).
                Add(() => {
                    // Input is enabled only once the scale-in has finished, so presses during the
                    // fade do nothing.
                    this.eventReceivable = true;
                }).
                Run();
        }

        private void OnPointerDown(PointerEventData eventData) {
            // Deactivating first keeps a second press from restarting this sequence while it runs.
            Container.instance.DeactivateButtons();

            this.sequence.
                InitOrLoad("ToggleNextContainer").
                PlaySE("Common/SE_Select02").
                Add(() => {
                    // The button snaps to 0.8, springs to 1.1 in 0.25 s, calls OnTapButtonEnd at
                    // that peak, then settles to 1 with an elastic ease.
                    this.scale = new Vector3(0.8f, 0.8f, 1f);
                }).
                ScaleToWithWait(this, Vector3.one * 1.1f, 0.25f, EaseType.easeOutBack).
                Add(() => {
                    Container.instance.OnTapButtonEnd();
                }).
                ScaleToWithWait(this, Vector3.one, 0.25f, EaseType.easeOutElastic).
                Run();
        }
    }
}
