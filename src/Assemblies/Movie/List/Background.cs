/*
 * Pieces of the movie list screen: a static background, a preview button and the tappable
 * character images. Both buttons play the same press animation: a sound, a snap to 0.8 scale and
 * an elastic tween back to full size. Only after the animation do they switch containers, the
 * preview button to the preview container and a character to the character container, passing its
 * character type. Each Character takes its position from its index and its image from its type
 * during preparation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UniRx;
using ZennoVik;
using ZennoVik.Libraries;

namespace Assemblies.Movie.List
{
    public class Background : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public Background()
        {
        }



        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
            {



                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }

    public class ButtonPreview : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public ButtonPreview()
        {
        }



        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
            {



                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        /// <summary>
        /// Event receiving is turned off on the button and frozen on the list Container before the
        /// sequence runs. In this namespace Container is the movie list Container, reached through
        /// its static instance.
        /// </summary>
        private void OnPointerDown(PointerEventData eventData)
        {
            DeactivateEventReceivable();
            Container.instance.FreezeEventReceivable();

            sequence.InitOrLoad("SingleTapPreviewButton")
            .PlaySE("Common/SE_Select_01")
            .Add(() =>
            {
                scale = new Vector3(0.8f, 0.8f, 1.0f);
            })
            .ScaleToWithWait(this, new Vector3(1.0f, 1.0f, 1.0f), 1.0f, ZennoVik.Tweens.EaseType.easeOutElastic, ZennoVik.Tweens.LoopType.none)
            .Add(() =>
            {
                // ToggleContainer is given the preview container and the list Container as type
                // arguments, no initializer, and true for both flags.
                Root.instance.ToggleContainer<Movie.Preview.Container, Container>(null, true, true);
            })
            .Run();
        }


    }

    public class Character : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        private Models.Movie.CharacterType _characterType;
        private int _index;

        public Character()
        {
        }

        // キャラクタタイプを取得または設定します
        public Models.Movie.CharacterType characterType
        {
            get { return _characterType; }
            set
            {
                if (_characterType != value)
                {
                    _characterType = value;
                }
            }
        }

        // キャラクタのインデックスを取得または設定します
        public int index
        {
            get { return _index; }
            set
            {
                if (_index != value)
                {
                    _index = value;
                }
            }
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
            {
                // A character type of Nothing makes preparation report false, so a Character needs
                // its type set before it is prepared.
                if (characterType == Models.Movie.CharacterType.Nothing)
                {
                    return false;
                }

                // Image names are the numeric type padded to two digits; for example, a type value
                // of 3 gives character_03.
                imageName = StringExtension.Sprintf("character_{0:D2}", (int)characterType);

                // Characters step 508 units right per index and alternate 18 units up and down.
                // Index 0 gives (508, 18), index 1 gives (1016, -18) and index 2 gives (1524, 18).
                var x = 508f * (index + 1);
                var y = 18f * ((index + 1) % 2 != 0 ? 1f : -1f);

                position = new Vector2(x, y);

                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            this.OnSingleTapAsObservable(true).Subscribe(OnSingleTap);
        }

        private void OnSingleTap(PointerEventData eventData)
        {
            // The tap is reported to analytics with the character type before the animation
            // starts.
            Models.Common.Analytics.SendWithCharacter("Tap.Movie.Character", characterType);

            sequence.InitOrLoad("SingleTapCharacter")
            .PlaySE("Common/SE_Select_01")
            .Add(() =>
            {
                scale = new Vector3(0.8f, 0.8f, 1.0f);
            })
            .ScaleToWithWait(this, new Vector3(1.0f, 1.0f, 1.0f), 1.0f, ZennoVik.Tweens.EaseType.easeOutElastic, ZennoVik.Tweens.LoopType.none)
            .Add(() =>
            {
                // The initializer copies this character's type onto the character container being
                // shown.
                Root.instance.ToggleContainer<Movie.Character.Container, Container>(x =>
                {
                    x.characterType = characterType;
                }, true, true);
            })
            .Run();
        }
    }
}
