/*
 * Draws the backdrop of one grid cell and spawns the Chara with the same index on top of it. Once
 * all curtains are open it cycles background frames. After the same row-based delay as Chara, it
 * settles on a good or bad background according to the container's good list.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Utilities;
using System.Collections;
using UniRx;

namespace Assemblies.Common.Result {
	public class CharaBackground : Image, IAssemblySprite {

        public int index = -1;

        private SpriteAnimation spriteAnimation;

        public CharaBackground() {
        }

        override public void Prepare() {
            base.Prepare();

            this.onPrepareDelegateList.Add(() => {
                if (this.index == -1) {
                    return false;
                }
                // Alternates two normal backgrounds by parity: index 0 gives background_normal_01
                // and index 1 gives background_normal_02, zero-padded by the D2 format.
                this.imageName = "background_normal_" + "{0:D2}".Sprintf(this.index % 2 + 1);
                // Each later cell sorts one step lower; for example, index 4 sits four below its
                // base order.
                this.sortingOrder -= this.index;
                return true;
            });
        }

        override public IEnumerator Perform() {
            yield return StartCoroutine(base.Perform());

            this.
                Instantiate<Chara>().index = index;

            Container.instance.OpenedAllCurtainAsObservable().First().Subscribe(_ => {
                this.StartJudge();
            });
        }

        private void StartJudge() {
            // Each cell draws its own third argument from RandomController.Range(2, 11).
            this.spriteAnimation = SpriteAnimation.AddComponentTo(
                this,
                "background_normal_",
                RandomController.Range(2, 11),
                true,
                true
            );

            this.sequence.
                InitOrLoad("Judge").
                Wait(5f + 0.35f * (index / 3)).
                Add(() => {
                    spriteAnimation.StopAnimation();

                    if (Container.instance.resultGoodCharaIndexList.Contains(index)) {
                        // 合っている
                        this.imageName = "background_good";
                    } else {
                        // 間違えている
                        this.imageName = "background_bad";
                    }
                }).
                Run();
        }
    }
}
