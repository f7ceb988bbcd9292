/*
 * Shows the smile verdict image, numbered by the value of correctState with the D2 format, and
 * once shown eases it to y = 100 over 1.5 s with an overshooting ease.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using System.Collections;

namespace Assemblies.Common.Result {
	public class SmileResult : Image, IAssemblySprite {

        public SmileResult() {
        }

        override public void Prepare() {
            base.Prepare();

            this.onPrepareDelegateList.Add(() => {
                this.imageName = "smile_{0:D2}".Sprintf((int)Models.Common.Result.instance.correctState);
                return true;
            });
        }

        override public IEnumerator Perform() {
            yield return StartCoroutine(base.Perform());

            this.MoveToY(100f, 1.5f, EaseType.easeOutBack);
        }
    }
}
