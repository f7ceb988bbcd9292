/*
 * Holds an item's two building images and blinks between them. A looping sequence flips each
 * child's alpha between 0 and 1 every 0.5 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using Rect = ZennoVik.Assemblies.Core.Rect;

namespace ZennoVik.UI.Menu
{
	public class ItemBuilding : Rect
	{
		private ItemBuilding1 itemBuilding1 = null;
		private ItemBuilding2 itemBuilding2 = null;
		
		public ItemBuilding(){}
		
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
			
			itemBuilding1 = Instantiate<ItemBuilding1>();
			itemBuilding2 = Instantiate<ItemBuilding2>();
			
			sequence.Init("ToggleChildren", true).Add(() => {
				
				// Abs((int)alpha - 1) turns 1 into 0 and 0 into 1; the cast truncates, so an alpha
				// of 0.5 counts as 0 and becomes 1.
				itemBuilding1.alpha = Mathf.Abs((int)itemBuilding1.alpha - 1);
				itemBuilding2.alpha = Mathf.Abs((int)itemBuilding2.alpha - 1);
				
			}).Wait(0.5f).Run();
		}
	}
}
