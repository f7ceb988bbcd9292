/*
 * Frames an item's movie panel. After the base Perform it adds the movie thumbnail as a child; its
 * own Prepare step only succeeds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Utilities;

namespace ZennoVik.UI.Menu
{
	public class ItemMovieFrame : Image, IAssemblySprite
	{
		public ItemMovieFrame(){}
		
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
			
			Instantiate<ItemMovieThumbnail>();
		}
	}
}
