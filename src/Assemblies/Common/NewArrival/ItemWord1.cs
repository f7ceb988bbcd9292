/*
 * Caption shown when the lid opens. Show starts three 0.25 s tweens at once, and Hide fades the
 * caption out and destroys its own game object, so it cannot be shown again afterwards.
 */
using System.Collections;
using ZennoVik;
using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Common.NewArrival
{
    public class ItemWord1 : Image, IAssemblySprite
    {
        public ItemWord1()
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

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }

        public void Show()
        {
            // Fade, move to y 292 and scale to 1 run together, each starting from whatever values
            // the caption has at that moment.
            FadeIn(0.25f, EaseType.easeInOutSine, LoopType.none);
            MoveToY(292.0f, 0.25f, EaseType.easeInOutSine, LoopType.none);
            ScaleTo(1.0f, 1.0f, 0.25f, EaseType.easeInOutSine, LoopType.none);
        }

        public void Hide()
        {
            sequence.InitOrLoad("HideWord", false, -1)
                .FadeOutWithWait(this, 0.25f, EaseType.easeInOutSine, LoopType.none)
                .Add(delegate()
                {
                    // Runs only after the fade-out has finished.
                    Destroy(gameObject);
                })
                .Run();
        }
    }
}
