/*
 * Wraps a particle effect that is stopped once base setup finishes. It stays idle until Play is
 * called, and Stop halts it again.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using UnityEngine;

namespace Assemblies.Cake.RubCream
{
    public class ParticleStarYellow : ZennoVik.Assemblies.Core.Particle
    {
        public override void Prepare()
        {
            base.Prepare();

            this.onPrepareDelegateList.Add(() =>
            {
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return this.StartCoroutine(base.Perform());

            // Stopping here means the effect does not run on its own after setup.
            this.uParticle.Stop();
        }

        public void Play()
        {
            this.uParticle.Play();
        }

        public void Stop()
        {
            this.uParticle.Stop();
        }
    }
}
