/*
 * Background raw image that adds an always-true prepare check and does nothing beyond its base
 * Perform.
 */
using UnityEngine;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Ice.Choice
{
	public class Background : Image, IAssemblyRawImage
	{
		public Background()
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
		}
	}
}
