/*
 * A raw-image fin that, once performed, turns a full 360 degrees about Z every 4 s at constant
 * speed and loops; BackgroundFinBase creates it.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using System.Collections;

namespace Assemblies.Common.Reward {
    public class BackgroundFin : Image, IAssemblyRawImage {

        public BackgroundFin() {
        }

        override public void Prepare() {
            base.Prepare();

            this.onPrepareDelegateList.Add(() => {
                return true;
            });
        }

        override public IEnumerator Perform() {
            yield return StartCoroutine(base.Perform());

            this.RotateToZ(360f, 4f, EaseType.linear, LoopType.loop);
        }
    }
}
