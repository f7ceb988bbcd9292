/*
 * Static base image for the rotating fin; it creates its BackgroundFin only after its own base
 * Perform has completed.
 */
using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.Reward {
    public class BackgroundFinBase : Image, IAssemblySprite {

        public BackgroundFinBase() {
        }

        override public void Prepare() {
            base.Prepare();

            this.onPrepareDelegateList.Add(() => {
                return true;
            });
        }

        override public IEnumerator Perform() {
            yield return StartCoroutine(base.Perform());

            this.Instantiate<BackgroundFin>();
        }
    }
}
