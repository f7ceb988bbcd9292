/*
 * Back button on the character movie screen. A pointer-down plays a sound and an elastic bounce,
 * then switches from the character container to the movie list container through
 * Root.instance.ToggleContainer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Movie.Character
{
    public class ButtonBack: ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
                    return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // The handler is attached to pointer down rather than to a single tap, so the response
            // starts as soon as the screen is touched.
            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        private void OnPointerDown(
            PointerEventData eventData
        )
        {
            sequence.
                InitOrLoad("SingleTapBackButton").
                PlaySE("Common/SE_Select_02").
                Add(() =>
                    {
                        scale = new Vector3(0.8f, 0.8f, 1.0f);
                    }
                ).
                ScaleToWithWait(
                    this,
                    new Vector3(1.0f, 1.0f, 1.0f),
                    1.0f,
                    EaseType.easeOutElastic,
                    LoopType.none
                ).
                Add(() =>
                    {
                        // Runs only after the one-second scale tween's wait, so the container
                        // switch comes after the bounce.
                        Root.instance.ToggleContainer<Movie.List.Container, Assemblies.Movie.Character.Container>();
                    }
                ).
                Run();
        }
    }
}
