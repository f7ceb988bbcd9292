/*
 * Tower purchase button with no new-arrival logic. After the base performance it attaches a tap
 * handler. The handler takes the shared lock, plays its own "PointerDownPurchaseButton" bounce
 * sequence, then opens the purchase dialog with referrer argument 1 and releases the lock. A
 * successful purchase calls ChangeStatusToPurchased on the container.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using Models.Common;
using static Models.Common.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Main.Tower
{
	public class ButtonPurchase : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				return true;
			});
		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			// Show and Activate are separate calls; registering the handler does not set
			// eventReceivable.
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
				return;
			}

			Container.instance.lockEventReceivable = true;

			// Uses a different sequence name from the content buttons, which use
			// "PointerDownRewardButton".
			sequence
				.InitOrLoad("PointerDownPurchaseButton")
				.PlaySE("Common/SE_Select_01")
				.Add(() => {
					scale = new Vector3(0.8f, 0.8f, 1f);
				})
				.ScaleToWithWait(this, new Vector3(1f, 1f, 1f), 1f, EaseType.easeOutElastic, LoopType.none)
				.Wait(0.5f)
				.Add(() => {
					Assemblies.Common.Utilities.UI.ShowPurchaseDialog(() =>
					{
						Container.instance.ChangeStatusToPurchased();
					}, null, true,
						Referrer.TowerPurchase, 1);
					// Released straight after the dialog call, so other tower buttons respond
					// again.
					Container.instance.lockEventReceivable = false;
				})
				.Run();
		}
	}
}
