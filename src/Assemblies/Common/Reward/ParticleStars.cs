/*
 * Star particle effect placed at z = 10 with its x and y kept; its game object is destroyed 1.5
 * seconds after it performs, a shorter life than the smog.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using UnityEngine;

namespace Assemblies.Common.Reward
{
	public class ParticleStars : Particle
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
			Destroy(gameObject, 1.5f);
		}
	}
}
