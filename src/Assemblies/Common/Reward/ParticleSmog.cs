/*
 * Smog particle effect moved to z = 10 while keeping its x and y, and destroyed four seconds after
 * it performs.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using UnityEngine;

namespace Assemblies.Common.Reward
{
	public class ParticleSmog : Particle
	{
		/* Override */
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(delegate
			{ 
				transform.position = new Vector3(transform.position.x, transform.position.y, 10f);
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			Destroy(gameObject, 4f);
		}
	}
}
