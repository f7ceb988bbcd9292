/*
 * Target for decorations that tracks whether the pointer is over it while a decoration is
 * selected, and that can play a success effect. Pointer handlers are attached only after the base
 * perform routine. StartCorrectEffect blinks the image, spawns a ParticleCorrectStars burst and
 * leaves the hole faded.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Cake.Decoration 
{
    public class TargetHole : Image, IAssemblySprite
    {
        private static OnPrepareDelegate onPrepare = delegate { return true; }; 

        /// <summary>
        /// Set on pointer enter only while Container.instance.selectDeco is not null, and cleared
        /// on any pointer exit.
        /// </summary>
        public bool isSelected;
        
        public Vector2 orgPos;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(onPrepare);
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            AddEventHandler(EventTriggerType.PointerEnter, OnPointerEnter);
            AddEventHandler(EventTriggerType.PointerExit, OnPointerExit);
        }

        void OnPointerEnter(PointerEventData eventData)
        {
            if (Container.instance.selectDeco != null)
            {
                isSelected = true;
            }
        }

        void OnPointerExit(PointerEventData eventData)
        {
            isSelected = false;
        }

        public void StartCorrectEffect()
        {
            // Runs three fade-ins and two fade-outs of 0.1 s each, ending visible. A 1 s pause
            // comes before the stars and another 1 s before alpha drops to 0.2.
            sequence
                .Init("blink", false)
                .FadeInWithWait(this, 0.1f, EaseType.linear, LoopType.none)
                .FadeOutWithWait(this, 0.1f, EaseType.linear, LoopType.none)
                .FadeInWithWait(this, 0.1f, EaseType.linear, LoopType.none)
                .FadeOutWithWait(this, 0.1f, EaseType.linear, LoopType.none)
                .FadeInWithWait(this, 0.1f, EaseType.linear, LoopType.none)
                .Wait(1)
                .Add(() => {
                    Instantiate<ParticleCorrectStars>();
                })
                .Wait(1)
                .Add(() => {
                    alpha = 0.2f;
                })
                .Run();
        }
    }
}
