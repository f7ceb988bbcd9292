/*
 * Provides the tappable banner picture of a menu item. Prepare waits for the owning item, then
 * asks Container to load the banner URL into this image. Perform enables input only for the centre
 * card, attaches a URLOpener with the item's scheme and market URLs, and hooks pointer-down. A tap
 * plays a sound. For apps and bundles it then opens the URL through ChildLock; for a pavilion it
 * starts the pavilion by its code.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using ZennoVik.Tweens;

namespace ZennoVik.UI.Menu
{
	public class ItemBannerImage : Image, IAssemblyRawImage
	{
		private URLOpener _urlOpener = null;
		
		public ItemBannerImage(){}
		
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() => {
				
				if(null == this.GetItem())
				{
					return false;
				}
				
				Container.instance.LoadImageToTexture(this.GetItem().data.applicationMenuId, this.GetItem().data.URLImageBanner, this, imageSize);
				
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			// Side cards start with input off; Item.Move switches it off when a card leaves the
			// centre and on when a card arrives there.
			if(Item.RelativePosition.Center == this.GetItem().relativePosition)
			{
				eventReceivable = true;
			}
			
			_urlOpener = URLOpener.AddComponentTo(this, this.GetItem().data.URLScheme, this.GetItem().data.URLMarket, false, true);
			
			AddEventHandler(EventTriggerType.PointerDown, DidPointerDown);
		}
		
		public void DidPointerDown(PointerEventData e)
		{
			ResourceLoader.instance.PlaySE ("ZennoVikMenu/SE_item");
			
			switch(this.GetItem().data.type)
			{
				case Item.Type.App:
				case Item.Type.Bundle:

					ZennoVik.Utilities.UI.ChildLock(() => {

						_urlOpener.OpenURL();

					});

					break;

				case Item.Type.Pavilion:
					
					// Input is switched off first. If no onStartPavilion handler is set, the item
					// code is loaded directly as a scene name.
					eventReceivable = false;

					if(null != Container.instance.onStartPavilion)
					{
						Container.instance.onStartPavilion(this.GetItem().data.code);
					}
					else
					{
						SceneManager.LoadScene(this.GetItem().data.code);
					}
					break;	
			}
		}
	}
}
