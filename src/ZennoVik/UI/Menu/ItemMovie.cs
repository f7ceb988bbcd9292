/*
 * Shows a menu item's movie panel, which holds a frame and a play button. A card that starts in
 * the centre shows the panel 0.5 s after Perform. Show fades in and pops the scale to 1 with
 * easeOutBack; Hide fades out and shrinks it to 0. Item.Move calls Hide when the card leaves the
 * centre and Show when it arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Utilities;

namespace ZennoVik.UI.Menu
{
	public class ItemMovie : Image, IAssemblySprite
	{
		public ItemMovie(){}
		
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

			Instantiate<ItemMovieFrame>();
			Instantiate<ButtonMoviePlay>();
			
			if(Item.RelativePosition.Center == this.GetItem().relativePosition)
			{
				sequence.Init("InitialShow", false, -1).
				Wait(0.5f).
				Add(() => {
					
					Show();
				}).
				Run();
			}
		}
		
		public void Show()
		{
			sequence.Init("Show", false).
			Add(() => {
				
				FadeIn(0.125f, EaseType.linear, LoopType.none);
				
				ScaleTo(1f, 1f, 1f, 0.125f, EaseType.easeOutBack, LoopType.none);
			}).
			Run();
		}
		
		public void Hide()
		{
			if(sequence.Exists("Show"))
			{
				// Stopping a running Show first keeps its scale-up tween from running against the
				// shrink.
				sequence.Load("Show").StopImmediately();
			}
			
			sequence.Init("Hide", false).
			Add(() => {
				
				FadeOut(0.125f, EaseType.linear, LoopType.none);
				
				ScaleTo(0f, 0f, 0f, 0.125f, EaseType.easeInBack, LoopType.none);
			}).
			Run();
		}
	}
}
