/*
 * Next button for the cream stage. Show fades it in and turns on input. A press hides it again,
 * plays a click sound, scales the button up and back, and asks the container to move to the rub
 * phase between the two scale steps.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using static ZennoVik.Utilities.Sequence;

namespace Assemblies.Cake.RubCream 
{
    public class ButtonNext : Image, IAssemblySprite 
    {
        private static OnPrepareDelegate onPrepare = delegate { return true; }; 
        /// <summary>
        /// Kept as one static callback so each press adds the same delegate; it looks up
        /// Container.instance when it runs, not when it is defined.
        /// </summary>
        private static SequenceCallbackDelegate onPhaseToRub = () =>  { Container.instance.PhaseToRub();}; 

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(onPrepare);
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
            AddEventHandler(UnityEngine.EventSystems.EventTriggerType.PointerDown, OnPointerDown);
        }
        
        public void Show()
        {
            AlphaTo(1f, 0.5f, EaseType.linear, LoopType.none);
            // Input is turned on together with the fade-in, and hide turns it off together with
            // the fade-out.
            eventReceivable = true;
        }
        
        public void hide()
        {
            AlphaTo(0f, 0.5f, EaseType.linear, LoopType.none);
            eventReceivable = false;
        }
        
        // ボタン押下
        void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Hiding first turns off input, so further taps during the scale pulse are not
            // handled.
            hide();
            // シーケンス実行
            sequence
                    .InitOrLoad("ToggleNextContainer", false)
                    .PlaySE("Common/SE_button_01")
                    .ScaleToWithWait(this, UnityEngine.Vector3.one * 1.1f, 0.15f, EaseType.linear, LoopType.none)
                    .Add(onPhaseToRub)
                    .ScaleToWithWait(this, UnityEngine.Vector3.one, 0.15f, EaseType.linear, LoopType.none)
                    .Run();
        }
    }
}
