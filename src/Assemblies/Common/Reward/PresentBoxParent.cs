/*
 * Positions one of five present-box slots by index and then creates its PresentBox, passing itself
 * and the index so that the box's prepare step can complete. Index 2 sits at the origin, and the
 * others sit at ±700 on X and ±300 on Y. An index of -1 reports not ready, and any other
 * out-of-range value keeps the default position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using Rect = ZennoVik.Assemblies.Core.Rect;

namespace Assemblies.Common.Reward
{
	public class PresentBoxParent : Rect
	{
		public int index = -1;
		
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() =>
			{
				if (index == -1)
				{
					return false;
				}
				
				switch (index)
				{
					case 0:
						position = new Vector2(-700, 300);
						break;
					
					case 1:
						position = new Vector2(-700, -300);
						break;
					
					case 2:
						position = new Vector2(0, 0);
						break;
					
					case 3:
						position = new Vector2(700, 300);
						break;
					
					case 4:
						position = new Vector2(700, -300);
						break;
				}
				
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			var presentBox = Instantiate<PresentBox>();
			
			presentBox.parent = this;
			presentBox.itemIndex = index;
		}
	}
}
