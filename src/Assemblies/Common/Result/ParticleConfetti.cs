/*
 * Confetti particle effect that adds no behaviour to the base Particle; Container creates it right
 * after the roulette stop sound.
 */
using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.Result {

	public class ParticleConfetti : Particle {

        public ParticleConfetti() {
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
