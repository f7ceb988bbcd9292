/*
 * Places one of five coasters by index, each 250 units below the matching PresentBoxParent slot;
 * for example, index 0 sits at (-700, 50) under (-700, 300). The sprite follows the same page rule
 * as PresentBox. An index of -1 reports not ready, and any other value outside 0 to 4 keeps the
 * default position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using DAO.Prefs;

namespace Assemblies.Common.Reward
{
	public class PresentBoxCoaster : Image, IAssemblySprite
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
				
				imageName = "item_coaster_{0:D2}".Sprintf(1 + GameDataReward.GetStampNum() / 25 % 4);
				
				switch (index)
				{
					case 0:
						position = new Vector2(-700, 50);
						break;
					
					case 1:
						position = new Vector2(-700, -550);
						break;
					
					case 2:
						position = new Vector2(0, -250);
						break;
					
					case 3:
						position = new Vector2(700, 50);
						break;
					
					case 4:
						position = new Vector2(700, -550);
						break;
				}
				
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
	}
}
