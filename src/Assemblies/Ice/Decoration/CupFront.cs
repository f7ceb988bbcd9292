/*
 * Works like Cup but names the front sprite for the same cupIndex, so both images follow one cup
 * choice. Everything else comes from the base image.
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
	public class CupFront : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public CupFront() : base()
		{
		}
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add( delegate() {
				// cupIndex 12 gives cup_12_front, because D2 only pads values below 10.
				imageName = "cup_{0:D2}_front".Sprintf( Models.Ice.Ice.instance.cupIndex );
				return true;
			} );
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine( base.Perform() );
		}
	}
}
