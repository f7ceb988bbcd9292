/*
 * Shows one character in a results cell, taking its sprite sheet from the result model's character
 * list by index. Perform puts a CharaCurtain over it and opens it after a delay set by index. When
 * Container reports that all curtains are open, StartJudge switches to a worried animation under a
 * CharaOverlay. After a delay set by the cell's row, it removes the overlay and swaps in good or
 * bad frames and an icon, depending on whether its index is in the container's good list.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Tweens;
using System.Collections;
using UniRx;

namespace Assemblies.Common.Result {
	public class Chara : Image, IAssemblySprite {

        /// <summary>
        /// CharaBackground sets this right after Instantiate; -1 means unassigned. It indexes both
        /// resultCharaList and the good list.
        /// </summary>
        public int index = -1;

        private CharaCurtain curtain;
        private SpriteAnimation spriteAnimation;

        public Chara() {
        }

        override public void Prepare() {
            base.Prepare();

            this.onPrepareDelegateList.Add(() => {
                // Preparation declines while index is still -1, so no sheet is chosen before the
                // creator assigns it.
                if (this.index == -1) {
                    return false;
                }
                this.spriteSheetName = "Common/Result/" + Models.Common.Result.instance.resultCharaList[index];
                this.imageName = "normal";
                return true;
            });
        }

        override public IEnumerator Perform() {
            yield return StartCoroutine(base.Perform());

            this.curtain = this.Instantiate<CharaCurtain>();

            // Staggers the curtain openings by index: cell 0 opens after 0.5 s and cell 8 after
            // 2.5 s.
            this.sequence.
                InitOrLoad("_blank").
                Wait(0.5f + this.index * 0.25f).
                Add(() => {
                    this.curtain.Open();
                }).
                Run();

            // First() makes each character start judging only once, even if the subject emits
            // again.
            Container.instance.OpenedAllCurtainAsObservable().First().Subscribe(_ => {
                this.StartJudge();
            });
        }

        private void StartJudge() {
            this.imageName = "worry_01";
            this.spriteAnimation = SpriteAnimation.AddComponentTo(
                this,
                "worry_",
                2,
                true,
                true
            );

            var overlay = this.Instantiate<CharaOverlay>();

            // Integer division groups cells by row, so indices 0–2 reveal after 5 s, 3–5 after
            // 5.35 s and 6–8 after 5.7 s, matching the rows Frame lays out.
            this.sequence.
                InitOrLoad("Judge").
                Wait(5f + 0.35f * (index / 3)).
                Add(() => {
                    Destroy(overlay.gameObject);

                    // The same SpriteAnimation is reused: it is stopped, given a new prefix and
                    // first frame, then started again.
                    spriteAnimation.StopAnimation();

                    if (Container.instance.resultGoodCharaIndexList.Contains(index)) {
                        // 合っている
                        this.imageName = "good_01";
                        spriteAnimation.imageNamePrefix = "good_";
                        this.Instantiate<CharaIcon>().state = CharaIcon.State.Good;
                    } else {
                        // 間違えている
                        this.imageName = "bad_01";
                        spriteAnimation.imageNamePrefix = "bad_";
                        this.Instantiate<CharaIcon>().state = CharaIcon.State.Bad;
                    }

                    spriteAnimation.StartAnimation();
                }).
                Run();
        }
    }
}
