/*
 * Acts as the root of the present screen: it adds a canvas group, builds the backgrounds and the
 * PresentPanel, and forwards box hiding and showing to that panel. When the stamp count is nonzero
 * and one short of a multiple of 100 (99, 199, and so on), it also prepares the special-reward
 * movie. Hide fades the whole screen out and then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using DAO.Prefs;

namespace Assemblies.Common.Reward
{
	public class PresentRoot : Image, IAssemblySprite
	{
		private PresentPanel panel;
		
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() =>
			{
				AddCanvasGroup(false, false, false);
				
				return true;
			});
			
			onPrepareDelegateList.Add(() =>
			{
				// Reports not ready until the canvas group added by the first step exists.
				if (uCanvasGroup == null)
				{
					return false;
				}
				
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			var background = Instantiate<Background>();
			var backgroundSub = Instantiate<BackgroundSub>();
			
			panel = Instantiate<PresentPanel>();
			
			var currentStampAmount = GameDataReward.GetStampNum();
			
			if (currentStampAmount != 0
			&& (currentStampAmount + 1) % 100 == 0)
			{
				var movieRewardSpecial = Instantiate<MovieRewardSpecial>();
				
				movieRewardSpecial.backgroundColor = Instantiate<MovieRewardSpecialBackground>();
				movieRewardSpecial.backgroundPattern = Instantiate<MovieRewardSpecialKittyPattern>();
			}
		}
		
		public void Hide()
		{
			sequence.InitOrLoad("HidePresentScreen")
				.FadeOutWithWait(this, 0.5f, EaseType.easeInOutSine)
				.Add(() =>
				{
					Destroy(gameObject);
				})
				.Run();
		}
		
		/// <summary>
		/// panel is set in Perform, so these forwarding calls need Perform to have run.
		/// </summary>
		public void HideBoxes(int excludeIndex)
		{
			panel.HideBoxes(excludeIndex);
		}
		
		public void ShowBoxes()
		{
			panel.ShowBoxes();
		}
	}
}
