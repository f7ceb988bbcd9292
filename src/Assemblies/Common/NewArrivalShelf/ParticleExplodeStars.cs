/*
 * Particle effect that removes its own game object 3 s after its base Perform has run. Each burst
 * therefore cleans itself up, and no caller has to keep a reference to it.
 */
namespace Assemblies.Common.NewArrivalShelf
{
	using ZennoVik.Assemblies;
	using ZennoVik.Assemblies.Core;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class ParticleExplodeStars : ZennoVik.Assemblies.Core.Particle
	{
		#region valvovel.assemblies.sprite implements
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(() => {
				return true;
			});
		}
		#endregion

		#region valvovel.assemblies implements
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			Destroy(this.gameObject, 3f);
		}
		#endregion
	}
}
