/*
 * Shows a good or bad mark on a character, chosen by state, which the creator sets right after
 * Instantiate.
 */
using ZennoVik.Assemblies.Core;
using System;
using System.Collections;

namespace Assemblies.Common.Result {
	public class CharaIcon : Image, IAssemblySprite {

        public enum State {
            Good,
            Bad,
            Unknown
        }

		public State state = State.Unknown;

        public CharaIcon() {
        }

        override public void Prepare() {
            base.Prepare();

            this.onPrepareDelegateList.Add(() => {
                // Unknown means state is not yet assigned, so preparation declines; otherwise the
                // lowercased enum name, good or bad, becomes the image name.
                if (this.state == State.Unknown) {
                    return false;
                }
                this.imageName = this.state.ToString().ToLower();
                return true;
            });
        }

        override public IEnumerator Perform() {
            yield return StartCoroutine(base.Perform());
        }
    }
}
