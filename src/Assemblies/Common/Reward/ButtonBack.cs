/*
 * Displays the back button image only; unlike ButtonEnd, this class adds no pointer handler and no
 * show animation.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using System.Collections;

namespace Assemblies.Common.Reward {
    public class ButtonBack : Image, IAssemblySprite {

        public ButtonBack() {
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
    }
}
