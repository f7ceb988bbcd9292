/*
 * A next button that starts hidden. Prepare's delegate calls Hide, which fades it to transparent
 * and turns off events, so it responds only after Show is called. A press plays a sound, swells to
 * 1.1x, calls PhaseToNext on the Container instance, shrinks back and hides again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Tweens;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Ice.Decoration
{
    public class ButtonNext : ZennoVik.Assemblies.Core.Image, IAssemblySprite
    {
        public ButtonNext()
        {
        }

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(() => {
                Hide();
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        public void Show()
        {
            AlphaTo(1.0f, 0.5f, EaseType.linear);
            eventReceivable = true;
        }

        public void Hide()
        {
            AlphaTo(0.0f, 0.5f, EaseType.linear);
            eventReceivable = false;
        }

        void OnPointerDown(PointerEventData eventData)
        {
            // Cleared at once so a second press cannot start the sequence again before Hide runs.
            // The button then stays inert until Show is next called.
            eventReceivable = false;

            sequence
            .InitOrLoad("ToggleNextContainer")
            .PlaySE("Common/SE_button_01")
            .ScaleToWithWait(this, Vector3.one * 1.1f, 0.15f, EaseType.linear)
            .Add(() => {
                // Containerの切り替え.
                Container.instance.PhaseToNext();
            })
            .ScaleToWithWait(this, Vector3.one, 0.15f, EaseType.linear)
            .Add(() => {
                Hide();
            })
            .Run();
        }
    }
}
