/*
 * Shows the movie preview picture. Prepare returns false until the owning item is found, then asks
 * Container to load the item's movie image URL into this element, keyed by the menu id and sized
 * by imageSize.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;

namespace ZennoVik.UI.Menu
{
	public class ItemMovieThumbnail : Image, IAssemblyRawImage
	{
		public ItemMovieThumbnail(){}
		
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() => {
				
				if(null == this.GetItem())
				{
					return false;
				}
				
				Container.instance.LoadImageToTexture(this.GetItem().data.applicationMenuId, this.GetItem().data.URLImageMovie, this, imageSize);
				
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
	}
}
