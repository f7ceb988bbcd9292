/*
 * An image assembly marked with IAssemblyRawImage instead of IAssemblySprite. Prepare adds a
 * delegate that only returns true, and Perform just runs the base coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ZennoVik;
using ZennoVik.Behaviours;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using ZennoVik.Assemblies.Core;
using ZennoVik.Assemblies.Components;

namespace Assemblies.Ice.Decoration
{
	public class Overlay : ZennoVik.Assemblies.Core.Image, IAssemblyRawImage
	{
		public
		Overlay() : base()
		{
		}
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add( delegate() {
				return true;
			} );
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine( base.Perform() );
		}
	}
}
