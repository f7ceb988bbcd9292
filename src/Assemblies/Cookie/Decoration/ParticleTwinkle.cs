/*
 * Particle with an always-true prepare check that removes its own game object 4.5 seconds after
 * the base Perform completes, so each instance cleans itself up.
 */
using UnityEngine;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Cookie.Decoration
{
	public class ParticleTwinkle : ZennoVik.Assemblies.Core.Particle
	{
		public ParticleTwinkle()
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
			Destroy(gameObject, 4.5f);
		}
	}
}
