/*
 * Shows the cup sprite picked by the Ice model's cupIndex. It keeps the base image setup and only
 * adds a Prepare delegate that names the rear sprite.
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
	public class Cup : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public Cup() : base()
		{
		}
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add( delegate() {
				// D2 pads the index to two digits, so cupIndex 3 gives cup_03_rear.
				imageName = "cup_{0:D2}_rear".Sprintf( Models.Ice.Ice.instance.cupIndex );
				return true;
			} );
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine( base.Perform() );
		}
	}
}
