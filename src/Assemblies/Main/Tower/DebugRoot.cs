/*
 * Hidden debug panel that stays inert until tapped. Perform subscribes to single taps, and the
 * fifth tap stops this image from taking events and instantiates the debug buttons, a stamp-count
 * display and six stamp-amount buttons from this object. The stamp buttons call back through
 * SetTextOfStampAmount to refresh the count display, and SetActivateRemainTrialTimes forwards to
 * the trial-times button. Both forwarding methods use fields that are assigned only by the fifth
 * tap.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Main.Tower
{
    public class DebugRoot: ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        private DebugButtonFloorStatus buttonFloorStatus;
        private DebugButtonPaidProduct buttonPaidProduct;
        private DebugButtonRemainTrialTimes buttonRemainTrialTimes;
        private DebugButtonKidsTimer1m buttonKidsTimer1m;
        private DebugButtonKidsTimer5m buttonKidsTimer5m;
        private DebugStampAmountBackground stampAmount;
        private DebugStampAmountButton[] stampAmountButtons;
        private DebugButtonReward buttonReward;
        /// <summary>
        /// Counts single taps; only the exact value 5 builds the panel.
        /// </summary>
        private int tapAmount;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
                    AddCanvasGroup(
                        false,
                        false
                    );

                    return true;
                }
            );

            // Returns false while uCanvasGroup is still null, i.e. until AddCanvasGroup in the
            // previous delegate has set it.
            onPrepareDelegateList.Add(() =>
                {
                    if (null == uCanvasGroup)
                    {
                        return false;
                    }

                    return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            this.OnSingleTapAsObservable().Subscribe(SingleTap);
        }

        private void SingleTap(
            PointerEventData eventData
        )
        {
            tapAmount++;

            // An exact match instead of >= means the panel is built once: tap 5 builds it, and
            // taps 6 and later skip this block.
            if (5 == tapAmount)
            {
                eventReceivable = false;

                buttonFloorStatus = this.Instantiate<DebugButtonFloorStatus>();
                buttonPaidProduct = this.Instantiate<DebugButtonPaidProduct>();
                buttonRemainTrialTimes = this.Instantiate<DebugButtonRemainTrialTimes>();
                buttonKidsTimer1m = this.Instantiate<DebugButtonKidsTimer1m>();
                buttonKidsTimer5m = this.Instantiate<DebugButtonKidsTimer5m>();
                stampAmount = this.Instantiate<DebugStampAmountBackground>();
                // Six buttons indexed 0 to 5; each button uses its index for its grid slot and for
                // the amount it adds or subtracts.
                stampAmountButtons = new DebugStampAmountButton[6];
                for (var i = 0; i < stampAmountButtons.Length; i++)
                {
                    stampAmountButtons[i] = this.Instantiate<DebugStampAmountButton>();
                    stampAmountButtons[i].index = i;
                }
                buttonReward = this.Instantiate<DebugButtonReward>();

                // The remain-trial-times button and the stamp display get no activation call here;
                // the trial-times button is switched through SetActivateRemainTrialTimes.
                buttonFloorStatus.ActivateEventReceivable();
                buttonPaidProduct.Activate();
                buttonKidsTimer1m.Activate();
                buttonKidsTimer5m.Activate();
                buttonReward.ActivateEventReceivable();
                for (var i = 0; i < stampAmountButtons.Length; i++)
                {
                    stampAmountButtons[i].Activate();
                }
            }
        }

        public void SetActivateRemainTrialTimes(
            bool activate
        )
        {
            buttonRemainTrialTimes.SetActivate(activate);
        }

        public void SetTextOfStampAmount()
        {
            stampAmount.SetText();
        }
    }
}
