/*
 * The ending screen's finish button fades and scales in when the container calls Show. A tap turns
 * off both ending buttons, plays a select sound and a press bounce, and asks the container to run
 * the end action midway through the bounce.
 */
namespace Assemblies.LunchPlate.Ending
{
    using ZennoVik.Tweens;
    using static ZennoVik.Utilities.Sequence;
    using ZennoVik.Assemblies.Core;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using System.Collections;

    public class ButtonFinish : Image, IAssemblySprite
    {
        public override void Prepare()
        {
            base.Prepare();

            // 必要な素材のプリフェッチメソッドを追加
            this.onPrepareDelegateList.Add((OnPrepareDelegate)delegate()
            {
                return true;
            });
        }

        override public IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
            // The pointer handler is attached only after the base setup coroutine returns, and
            // Show sets eventReceivable later.
            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        public void Show()
        {
            sequence.InitOrLoad("ShowEndButton")
                .FadeIn(this, 0.5f, EaseType.easeInOutSine, LoopType.none)
                .ScaleToWithWait(this, Vector3.one, 0.5f, EaseType.easeOutBack, LoopType.none)
                .Add((SequenceCallbackDelegate)delegate ()
                {
                    // Set only after the fade and the scale have both finished.
                    eventReceivable = true;
                }).Run();
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            // Both ending buttons are turned off first, so neither stays receivable while this
            // press sequence plays.
            Container.instance.DeactivateButtons();
            sequence.InitOrLoad("ToggleNextContainer")
                .PlaySE("Common/SE_Select02")
                .Add((SequenceCallbackDelegate)delegate ()
                {
                    // The button snaps to 0.8, grows to 1.1, then settles at 1. The container
                    // callback fires between the two scale steps, so the end action starts while
                    // the bounce is still running.
                    scale = new Vector3(0.8f, 0.8f, 1.0f);
                })
                .ScaleToWithWait(this, Vector3.one * 1.1f, 0.25f, EaseType.easeOutBack, LoopType.none)
                .Add((SequenceCallbackDelegate)delegate ()
                {
                    Container.instance.OnPointerDownEndButton();
                })
                .ScaleToWithWait(this, Vector3.one, 0.25f, EaseType.easeOutElastic, LoopType.none)
                .Run();
        }
    }
}
