/*
 * Star particle that a correct-appeal flash spawns. It adds an always-true prepare check and
 * destroys its own game object 1.05 seconds after the base Perform completes.
 */
using UnityEngine;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Cookie.Decoration
{
	public class ParticleCorrectStars : ZennoVik.Assemblies.Core.Particle
	{
		public ParticleCorrectStars()
			: base()
		{
		}

		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(delegate
			{
				return true;
			});
		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			Destroy(gameObject, 1.05f);
		}
	}
}
