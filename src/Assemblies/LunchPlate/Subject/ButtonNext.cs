/*
 * Subject screen next button. Show makes it visible and receivable and Hide does the reverse. A
 * tap turns it off at once, plays a sound, grows it to 1.1 and tells the container to advance the
 * phase, then shrinks it back and makes it invisible.
 */
namespace Assemblies.LunchPlate.Subject
{
    using ZennoVik.Tweens;
    using static ZennoVik.Utilities.Sequence;
    using ZennoVik.Assemblies.Core;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using System.Collections;

    public class ButtonNext : Image, IAssemblySprite
    {
        public ButtonNext() : base()
        {
        }

        override public void Prepare()
        {
            base.Prepare();

            // 必要な素材のプリフェッチメソッドを追加
            this.onPrepareDelegateList.Add((OnPrepareDelegate)delegate ()
            {
                return true;
            });
        }

        override public IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            // Cleared before the sequence starts, so the button stops receiving taps during its
            // 0.3 s press.
            eventReceivable = false;

            sequence.InitOrLoad("NextPhase")
                .PlaySE("Common/SE_button_01")
                .ScaleToWithWait(this, Vector3.one * 1.1f, 0.15f)
                .Add((SequenceCallbackDelegate)delegate ()
                {
                    Container.instance.PhaseNext();
                })
                .ScaleToWithWait(this, Vector3.one, 0.15f)
                .Add((SequenceCallbackDelegate)delegate ()
                {
                    // Alpha drops to 0 after the press, and eventReceivable stays false until Show
                    // runs again.
                    alpha = 0;
                })
                .Run();
        }

        public void Show()
        {
            eventReceivable = true;
            alpha = 1;
        }

        public void Hide()
        {
            eventReceivable = false;
            alpha = 0;
        }
    }
}
