/*
 * Wraps a Unity particle system that stays idle after setup. Perform stops it once the base
 * routine finishes, and callers start and stop it through Play and Stop.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Cake.Decoration 
{
    public class ParticleStarYW : Particle
    {
        private static OnPrepareDelegate onPrepare = delegate { return true; }; 

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(onPrepare);
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // Stopped here so that it emits nothing until Play is called.
            uParticle.Stop();
        }
        
        public void Play()
        {
            uParticle.Play();
        }
        
        public void Stop()
        {
            uParticle.Stop();
        }
    }
}
