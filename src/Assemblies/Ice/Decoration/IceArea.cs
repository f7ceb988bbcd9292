/*
 * A Rect assembly with no behaviour beyond its base: Prepare registers a delegate that only
 * returns true, and Perform just runs the base coroutine to its end.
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
	public class IceArea : ZennoVik.Assemblies.Core.Rect
	{
		public
		IceArea() : base()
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
