/*
 * Tower button with no new-arrival handling. Once its base performance ends, it attaches a tap
 * handler that takes the container's shared lock, bounces from 0.8 to full scale, waits 0.5
 * seconds, and calls StartContents(2).
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Main.Tower
{
	public class ButtonFree : Image, IAssemblySprite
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
			// Show fades in and Activate sets eventReceivable; both are separate from this handler
			// registration.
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
			// A sequence already holds the shared lock, so this tap is ignored.
			if (Container.instance.lockEventReceivable)
			{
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
					// The lock is not released on this path.
					Container.instance.StartContents(2);
				})
				.Run();
		}
	}
}
