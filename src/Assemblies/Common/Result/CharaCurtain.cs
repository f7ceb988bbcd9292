/*
 * Covers a character cell until Open slides it up, then reports the opening to Container.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using System.Collections;

namespace Assemblies.Common.Result {
	public class CharaCurtain : Image, IAssemblySprite {

        public CharaCurtain() {
        }

        override public void Prepare() {
            base.Prepare();

            this.onPrepareDelegateList.Add(() => {
                return true;
            });
        }

        override public IEnumerator Perform() {
            yield return StartCoroutine(base.Perform());
        }

        public void Open() {
            // Slides up by 432, the row height Frame uses, over 0.5 s. CurtainOpend is called only
            // after the move ends, so Container's count of nine means every curtain has finished
            // moving.
            this.sequence.
                InitOrLoad("Open").
                PlaySE("Common/Result/SE_OpenCurtain").
                MoveByYWithWait(this, 432f, 0.5f, EaseType.linear).
                Add(() => {
                    Container.instance.CurtainOpend();
                }).
                Run();
        }
    }
}
