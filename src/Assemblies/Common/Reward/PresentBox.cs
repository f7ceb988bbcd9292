/*
 * Shows one selectable present box and runs its opening when it is picked. PresentBoxParent
 * creates the box and sets itemIndex and parent, then Prepare picks a sprite from the stamp count
 * and Perform spawns five StampNumber children. GetItem plays the shake, hides the other boxes
 * through Container, moves this box to the centre, mutes BGM and creates a PresentBoxRoot. It then
 * waits until that root's nextSequence is true, restores BGM, clears this box and hands off to the
 * normal or special reward path. DidStamp gives a short scale pulse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Libraries;
using DAO.Prefs;

namespace Assemblies.Common.Reward
{
	public class PresentBox : Image, IAssemblySprite
	{
		public int itemIndex = -1;
		public PresentBoxParent parent;
		
		private int pageIndex = -1;
		private PresentBoxRoot presentBoxRoot;
		/// <summary>
		/// Holds the five StampNumber children made in Perform; GetItem destroys their game objects
		/// once the reward root reports done.
		/// </summary>
		private List<StampNumber> numberList = new List<StampNumber>();
		private Vector2 centerPosition;
		
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() =>
			{
				// Reports not ready until PresentBoxParent has set both fields after instantiating
				// this box.
				if (itemIndex == -1
				|| parent == null)
				{
					return false;
				}
				
				// Integer division: 0 to 24 stamps give page 0, 30 gives 1 and 110 gives 4; each
				// StampNumber copies this value in Perform.
				pageIndex = GameDataReward.GetStampNum() / 25;
				
				// The sprite cycles through four images, so page 4 gives 1 + 4 % 4 = 1 and the
				// name item_present_01.
				imageName = "item_present_{0:D2}".Sprintf(1 + pageIndex % 4);
				
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			// Negates the parent's position, so a parent at (-700, 300) yields (700, -300), which
			// offsets the parent's placement when MoveCenterWithDisneyMotion moves the box there.
			centerPosition = -1f * parent.position;
			
			for (int i = 1; i <= 5; i++)
			{
				var number = Instantiate<StampNumber>();
				
				number.parent = this;
				number.pageIndex = pageIndex;
				number.itemIndex = itemIndex;
				number.index = i;
				
				numberList.Add(number);
			}
		}
		
		/// <summary>
		/// Timeline: DisneyMotion starts, 3 s later all coasters and every other box fade, 1.5 s
		/// later this box moves to the centre, and 2 s after that BGM is muted and the reward root
		/// is created.
		/// </summary>
		public void GetItem()
		{
			sequence.InitOrLoad("GetItem")
				.Add(() =>
				{
					DisneyMotion();
				})
				.Wait(3f)
				.Add(() =>
				{
					Container.instance.HideBoxes(itemIndex);
				})
				.Wait(1.5f)
				.Add(() =>
				{
					MoveCenterWithDisneyMotion();
				})
				.Wait(2f)
				.Add(() =>
				{
					ResourceLoader.instance.GetAudioSource("BGM").volume = 0;
				})
				.Add(() =>
				{
					// The WaitForResult that follows polls presentBoxRoot.nextSequence, so the
					// root must be assigned in this step first.
					presentBoxRoot = Instantiate<PresentBoxRoot>();
				})
				.WaitForResult(() => presentBoxRoot.nextSequence)
				.Add(() =>
				{
					ResourceLoader.instance.GetAudioSource("BGM").volume = 1;
					
					alpha = 0;
					
					foreach (var number in numberList)
					{
						Destroy(number.gameObject);
					}
					
					// Uses the same test as PresentBoxRoot: 0 or a count that is not a multiple of
					// 100, such as 40, takes the normal path, which exits the normal item and
					// hides the layer after 1 s; 100 or 200 takes the special path at once.
					var stampNum = GameDataReward.GetStampNum();
					
					if (stampNum == 0
					|| stampNum % 100 != 0)
					{
						presentBoxRoot.Hide();
						
						sequence.InitOrLoad("HideNormalRewardItem")
							.Wait(1f)
							.Add(() =>
							{
								Container.instance.rpRewardNormalEnabled.Value = true;
								Container.instance.HidePresentLayer();
							})
							.Run();
					}
					else
					{
						Container.instance.rpRewardSpecialEnabled.Value = true;
						Container.instance.HidePresentLayer();
					}
				})
				.Run();
		}
		
		/// <summary>
		/// Alternates 0.8×1.2 and 1.2×0.8 squashes with tilts and box sounds; the Z rotations in
		/// each half sum to zero and each half ends at scale 1, so the box returns to its rest
		/// pose.
		/// </summary>
		private void DisneyMotion()
		{
			sequence.InitOrLoad("DisneyMotion")
				.PlaySE("Common/Reward/SE_box")
				.ScaleTo(this, new Vector3(0.8f, 1.2f, 1), 0.1f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, -5, 0.1f, EaseType.linear)
				.ScaleTo(this, new Vector3(1.2f, 0.8f, 1), 0.2f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, 5, 0.2f, EaseType.linear)
				.PlaySE("Common/Reward/SE_box")
				.ScaleTo(this, new Vector3(0.8f, 1.2f, 1), 0.1f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, 5, 0.1f, EaseType.linear)
				.ScaleTo(this, new Vector3(1.2f, 0.8f, 1), 0.2f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, -5, 0.2f, EaseType.linear)
				.PlaySE("Common/Reward/SE_box")
				.ScaleTo(this, new Vector3(0.8f, 1.2f, 1), 0.1f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, -5, 0.1f, EaseType.linear)
				.ScaleTo(this, new Vector3(1.2f, 0.8f, 1), 0.2f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, 5, 0.2f, EaseType.linear)
				.PlaySE("Common/Reward/SE_box")
				.ScaleTo(this, new Vector3(0.8f, 1.2f, 1), 0.1f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, 5, 0.1f, EaseType.linear)
				.ScaleTo(this, new Vector3(1.2f, 0.8f, 1), 0.2f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, -10, 0.2f, EaseType.linear)
				.ScaleTo(this, new Vector3(1, 1, 1), 0.1f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, 5, 0.1f, EaseType.linear)
				.Wait(0.25f)
				.PlaySE("Common/Reward/SE_box")
				.ScaleTo(this, new Vector3(0.8f, 1.2f, 1), 0.05f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, -5, 0.1f, EaseType.linear)
				.ScaleTo(this, new Vector3(1.2f, 0.8f, 1), 0.1f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, 5, 0.2f, EaseType.linear)
				.PlaySE("Common/Reward/SE_box")
				.ScaleTo(this, new Vector3(0.8f, 1.2f, 1), 0.1f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, 5, 0.1f, EaseType.linear)
				.ScaleTo(this, new Vector3(1.2f, 0.8f, 1), 0.2f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, -10, 0.2f, EaseType.linear)
				.ScaleTo(this, new Vector3(1, 1, 1), 0.1f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, 5, 0.1f, EaseType.linear)
				.Run();
		}
		
		/// <summary>
		/// The tilts of 5, -10, 10 and -5 degrees cancel out, and the box is left at a uniform
		/// scale of 1.5, not 1.
		/// </summary>
		private void MoveCenterWithDisneyMotion()
		{
			sequence.InitOrLoad("MoveCenterWithDisneyMotion")
				.PlaySE("Common/Reward/SE_box")
				.MoveTo(this, centerPosition, 1f, EaseType.easeOutSine)
				.ScaleTo(this, new Vector3(1.8f, 1f, 1.5f), 0.2f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, 5, 0.2f, EaseType.easeInOutSine)
				.ScaleTo(this, new Vector3(1, 1.8f, 1.5f), 0.2f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, -10, 0.2f, EaseType.easeInOutSine)
				.ScaleTo(this, new Vector3(1.8f, 1f, 1.5f), 0.2f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, 10, 0.2f, EaseType.easeInOutSine)
				.ScaleTo(this, new Vector3(1, 1.8f, 1.5f), 0.2f, EaseType.easeInOutSine)
				.RotateByZWithWait(this, -5, 0.2f, EaseType.easeInOutSine)
				.ScaleToWithWait(this, new Vector3(1.5f, 1.5f, 1.5f), 0.2f, EaseType.easeInOutSine)
				.Run();
		}
		
		public void DidStamp()
		{
			// Captures the current scale so the pulse returns to it; for example 1.5 grows to 1.8
			// and comes back over 0.2 s.
			var scale = this.scale;
			
			sequence.InitOrLoad("DidStamp")
				.ScaleToWithWait(this, scale * 1.2f, 0.1f, EaseType.easeInOutSine)
				.ScaleToWithWait(this, scale, 0.1f, EaseType.easeInOutSine)
				.Run();
		}
	}
}
