/*
 * Fills the screen and lays out five pairs of coaster and present-box slot, kept in two lists
 * whose entries share an index. HideBoxes fades all coasters and every slot except the chosen one
 * over 0.5 s, and ShowBoxes snaps every alpha back to 1 at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using Rect = ZennoVik.Assemblies.Core.Rect;

namespace Assemblies.Common.Reward
{
	public class PresentPanel : Rect
	{
		private List<PresentBoxCoaster> coasterList = new List<PresentBoxCoaster>();
		private List<PresentBoxParent> presentBoxParentList = new List<PresentBoxParent>();
		
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() =>
			{
				size = Container.instance.size;
				
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			for (int i = 0; i < 5; i++)
			{
				var coaster = Instantiate<PresentBoxCoaster>();
				
				coaster.index = i;
				
				coasterList.Add(coaster);
				
				var presentBoxParent = Instantiate<PresentBoxParent>();
				
				presentBoxParent.index = i;
				// Stored so that ShowBoxes can reset this slot's alpha directly.
				presentBoxParent.uCanvasGroup = presentBoxParent.GetComponent<CanvasGroup>();
				
				presentBoxParentList.Add(presentBoxParent);
			}
		}
		
		public void HideBoxes(int excludeIndex)
		{
			// Indexes the coaster list with the same i, which relies on both lists being filled
			// together in Perform.
			for (int i = 0; i < presentBoxParentList.Count; i++)
			{
				coasterList[i].FadeOut(0.5f, EaseType.easeInOutSine);
				
				if (presentBoxParentList[i].index != excludeIndex)
				{
					presentBoxParentList[i].FadeOut(0.5f, EaseType.easeInOutSine);
				}
			}
		}
		
		public void ShowBoxes()
		{
			for (int i = 0; i < presentBoxParentList.Count; i++)
			{
				coasterList[i].alpha = 1f;
				presentBoxParentList[i].uCanvasGroup.alpha = 1f;
			}
		}
	}
}
