/*
 * Plays an overlay over a character while it is being judged: after a random wait it is hidden,
 * and after another it returns at half opacity. Chara destroys it when the verdict appears.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using System.Collections;

namespace Assemblies.Common.Result {
	public class CharaOverlay : Image, IAssemblySprite {

        public CharaOverlay() {
        }

        override public void Prepare() {
            base.Prepare();

            this.onPrepareDelegateList.Add(() => {
                return true;
            });
        }

        override public IEnumerator Perform() {
            yield return StartCoroutine(base.Perform());

            // Each wait is RandomController.Range(1, 10) tenths of a second; for example, 3 gives
            // 0.3 s, so overlays on different cells fall out of step.
            this.sequence.
                InitOrLoad("Init", true).
                Wait(RandomController.Range(1, 10) * 0.1f).
                Add(() => {
                    this.alpha = 0f;
                }).
                Wait(RandomController.Range(1, 10) * 0.1f).
                Add(() => {
                    this.alpha = 0.5f;
                }).
                Run();
        }
    }
}
