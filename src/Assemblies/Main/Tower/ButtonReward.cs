/*
 * Tower button that opens the shared reward screen. After the base performance, a tap takes the
 * container's shared lock, plays the select sound and an elastic bounce from 0.8 scale, waits 0.5
 * seconds, and then toggles from this tower container to the common reward container through Root.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Main.Tower
{
	public class ButtonReward : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}

		public void Show()
		{
			FadeIn(0.5f, EaseType.linear, LoopType.none);
		}

		public void Activate()
		{
			eventReceivable = true;
		}

		private void OnPointerDown(PointerEventData eventData)
		{
			if (Container.instance.lockEventReceivable)
			{
				// Ignored while any sequence holds the lock.
				return;
			}

			Container.instance.lockEventReceivable = true;

			sequence
				.InitOrLoad("PointerDownRewardButton")
				.PlaySE("Common/SE_Select_01")
				.Add(() => {
					scale = new Vector3(0.8f, 0.8f, 1f);
				})
				.ScaleToWithWait(this, new Vector3(1f, 1f, 1f), 1f, EaseType.easeOutElastic, LoopType.none)
				.Wait(0.5f)
				.Add(() => {
					// Switches containers instead of calling StartContents; the null and two true
					// arguments are passed to Root's toggle as they are, and the lock is not
					// released here.
					Root.instance.ToggleContainer<Assemblies.Common.Reward.Container, Container>(null, true, true);
				})
				.Run();
		}
	}
}
