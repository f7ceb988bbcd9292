/*
 * An image element with no behaviour of its own. Its Prepare step and Perform only complete, so
 * layout and image come from the base Image.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Libraries;
using ZennoVik.Utilities;

namespace ZennoVik.UI.Menu
{
	public class ItemMovieBackground : Image, IAssemblyRawImage
	{
		public ItemMovieBackground(){}
		
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() => {
				
				return true;
			});
		}

		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
	}
}
