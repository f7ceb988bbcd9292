/*
 * The ending screen's replay button works like the finish button: Show fades and scales it in, and
 * a tap turns off both buttons and plays its own select sound. It then bounces and, partway
 * through the bounce, tells the container the replay button was pressed.
 */
namespace Assemblies.LunchPlate.Ending
{
    using ZennoVik.Tweens;
    using static ZennoVik.Utilities.Sequence;
    using ZennoVik.Assemblies.Core;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using System.Collections;

    public class ButtonReplay : Image, IAssemblySprite
    {
        public override void Prepare()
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
            // Taps are wired up once base.Perform completes, and eventReceivable is set later by
            // Show.
            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        public void Show()
        {
            sequence.InitOrLoad("ShowReplayButton")
                .FadeIn(this, 0.5f, EaseType.easeInOutSine, LoopType.none)
                .ScaleToWithWait(this, Vector3.one, 0.5f, EaseType.easeOutBack, LoopType.none)
                .Add((SequenceCallbackDelegate)delegate ()
                {
                    // Becomes true only at the end of the entrance tweens.
                    eventReceivable = true;
                }).Run();
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            // Turning off both buttons here keeps the finish button from being receivable during
            // the replay press.
            Container.instance.DeactivateButtons();
            sequence.InitOrLoad("ToggleNextContainer")
                .PlaySE("Common/SE_Select01")
                .Add((SequenceCallbackDelegate)delegate ()
                {
                    // The scale starts at 0.8, rises to 1.1, then returns to 1.
                    // OnPointerDownReplayButton runs after the first rise and before the elastic
                    // settle.
                    scale = new Vector3(0.8f, 0.8f, 1.0f);
                })
                .ScaleToWithWait(this, Vector3.one * 1.1f, 0.25f, EaseType.easeOutBack, LoopType.none)
                .Add((SequenceCallbackDelegate)delegate ()
                {
                    Container.instance.OnPointerDownReplayButton();
                })
                .ScaleToWithWait(this, Vector3.one, 0.25f, EaseType.easeOutElastic, LoopType.none)
                .Run();
        }
    }
}
