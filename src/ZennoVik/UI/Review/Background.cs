/*
 * Draws a full-screen backdrop. Prepare sets both the element size and the requested image size to
 * the current root's screen dimension, so the picture covers the whole screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;

namespace ZennoVik.UI.Review
{
	public class Background : Image, IAssemblyRawImage
	{
		public Background(){}
		
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() => {
				
				size = Root.currentRoot.screenDimension;
				
				imageSize = Root.currentRoot.screenDimension;
				
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
	}
}
