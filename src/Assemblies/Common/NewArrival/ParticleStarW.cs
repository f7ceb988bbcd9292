/*
 * Star particle effect created when the lid opens. It starts playing uParticle once the base
 * Perform has finished, and Container destroys its game object when the reveal ends.
 */
using System.Collections;
using UnityEngine;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Common.NewArrival
{
    public class ParticleStarW : ZennoVik.Assemblies.Core.Particle
    {
        public ParticleStarW()
            : base()
        {

        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate()
            {
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            uParticle.Play();
        }
    }
}
