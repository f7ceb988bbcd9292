/*
 * Tower button for index 7, gated by purchase. Preparation chooses the btn_lunch or btn_lunch_lock
 * sprite. Perform waits for the lunch-plate new-arrival cache and updates the saved flag and badge
 * only when purchased and when index 7 is flagged NewArrival. On tap, a purchaser gets a logged
 * tap event and StartContents(7). Anyone else gets a logged dialog-view event and the purchase
 * dialog, whose success calls ChangeStatusToPurchased, and the shared lock is released.
 */
using DAO;
using Prefs = DAO.Prefs;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using Models.Common;
using System.Collections;
using static Models.Common.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Main.Tower
{
	public class ButtonLunchPlate : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				// Sets imageName from the purchase state at preparation time.
				SetLockStatus();
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			// When not purchased, the new-arrival polling is skipped and the handler is attached
			// immediately.
			if (Prefs.Purchasing.IsPurchased())
			{
				// 新着フラグの取得
				while (Models.Common.NewArrival.instance.GetInformationListFromCache(Models.Common.NewArrival.ContentType.LunchPlate) == null)
				{
					yield return new WaitForSeconds(0.5f);
				}
				if (Models.Main.Tower.instance.floorStatuses[7] == Models.Main.Tower.FloorStatus.NewArrival)
				{
					Prefs.GameDataPretendLunchPlate.SetShouldShowNewArrivalScreen(Models.Common.NewArrival.instance.Exists(Models.Common.NewArrival.ContentType.LunchPlate));
					if (Models.Common.NewArrival.instance.Exists(Models.Common.NewArrival.ContentType.LunchPlate))
					{
						Instantiate<NewArrivalBackground>().contents = Models.Common.NewArrival.ContentType.LunchPlate;
					}
				}
			}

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
			// Returns at once while any tower button's sequence holds the shared lock.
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
				.Add(() =>
				{
					// Re-checked at tap time, so a purchase made after Prepare opens the contents.
					if (Prefs.Purchasing.IsPurchased())
					{
						FlurryManager.logEvent("Tap.Menu.Lunchplate");
						Container.instance.StartContents(7);
					}
					else
					{
						FlurryManager.logEvent("View.PurchaseDialog.Lunchplate");
						// Same dialog call as the ice button except for the last argument, which
						// is 2 here.
						Assemblies.Common.Utilities.UI.ShowPurchaseDialog(() =>
						{
							Container.instance.ChangeStatusToPurchased();
						}, null, true,
							Referrer.TowerPurchase, 2);
						// Released only on the dialog path; the StartContents path keeps the lock
						// set.
						Container.instance.lockEventReceivable = false;
					}
				})
				.Run();
		}

		/// <summary>
		/// Not purchased gives btn_lunch_lock, purchased gives btn_lunch.
		/// </summary>
		public void SetLockStatus()
		{
			if (Prefs.Purchasing.IsPurchased())
			{
				imageName = "btn_lunch";
			}
			else
			{
				imageName = "btn_lunch_lock";
			}
		}
	}
}
