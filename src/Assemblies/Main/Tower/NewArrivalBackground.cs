/*
 * Backdrop for a new-arrival badge. Prepare's delegate returns false while contents is still
 * Tower. Perform creates the NewArrival badge and passes it the same content type. The did-perform
 * hook fades the background in over 0.25 s and then starts the pump scaling sequence.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Main.Tower
{
    public class NewArrivalBackground: ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public Models.Common.NewArrival.ContentType contents = Models.Common.NewArrival.ContentType.Tower;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
                    if (Models.Common.NewArrival.ContentType.Tower == contents)
                    {
                        return false;
                    }

                    return true;
                }
            );

            // OnPerform is registered as a did-perform delegate, so the fade starts from that hook
            // and not from Perform itself.
            didPerformDelegateList.Add(OnPerform);
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            var newArrival = this.Instantiate<NewArrival>();
            newArrival.contents = contents;
        }

        private void OnPerform()
        {
            sequence.
                InitOrLoad("ShowNewArrival").
                FadeInWithWait(
                    this,
                    0.25f,
                    EaseType.easeInOutSine,
                    LoopType.none
                ).
                Add(() =>
                    {
                        // Pump is started from the last step of the fade sequence, after the
                        // fade's wait has finished.
                        Pump();
                    }
                ).
                Run();
        }

        private void Pump()
        {
            // Each pass waits 1.5 s, scales to 1.1 over 0.5 s, waits 0.5 s, then scales back to 1
            // over 0.25 s.
            sequence.
                InitOrLoad("PumpNewArrival", true).
                Wait(1.5f).
                Add(() =>
                    {
                        ScaleTo(
                            Vector3.one * 1.1f,
                            0.5f,
                            EaseType.easeInOutSine,
                            LoopType.none
                        );
                    }
                ).
                Wait(0.5f).
                Add(() =>
                    {
                        ScaleTo(
                            Vector3.one,
                            0.25f,
                            EaseType.easeInOutSine,
                            LoopType.none
                        );
                    }
                ).
                Run();
        }
    }
}
