/*
 * Particle effect that runs the base perform routine and then schedules its own game object for
 * destruction, so each spawned burst removes itself.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Cake.Decoration 
{
    public class ParticleCorrectStars : Particle
    {
        public override void Prepare()
        {
            base.Prepare();

            #region OnPrepareDelegate
            onPrepareDelegateList.Add(delegate
            {
                return true;
            });
            #endregion
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // Destruction is scheduled 1.05 s after the base routine finishes, not immediately.
            UnityEngine.Object.Destroy(gameObject, 1.05f);
        }
    }
}
