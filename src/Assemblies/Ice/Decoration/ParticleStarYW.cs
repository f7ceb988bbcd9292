using ZennoVik.Assemblies.Core;

namespace Assemblies.Ice.Decoration
{
	/// <summary>
	/// Stars around the finished ice cream; they play from creation until the container stops them.
	/// </summary>
	public class ParticleStarYW : Particle
	{
		public void Stop()
		{
			uParticle.Stop();
		}
	}
}
