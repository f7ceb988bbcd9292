/*
 * Tower button for index 4 whose sprite and tap result depend on purchase state. Preparation picks
 * the locked or unlocked image. Perform waits for the ice new-arrival cache and updates the badge
 * only for purchasers. A tap re-reads the purchase state. Purchasers get StartContents(4). Others
 * trigger a logged event and a purchase dialog, whose success callback calls
 * ChangeStatusToPurchased, and the shared lock is released straight away.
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
	public class ButtonIce : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				// The image is chosen here from the purchase state at preparation time.
				SetLockStatus();
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			// Without a purchase the new-arrival wait is skipped entirely, and the tap handler is
			// attached at once.
			if (Prefs.Purchasing.IsPurchased())
			{
				// 新着フラグの取得
				while (Models.Common.NewArrival.instance.GetInformationListFromCache(Models.Common.NewArrival.ContentType.Ice) == null)
				{
					yield return new WaitForSeconds(0.5f);
				}
				if (Models.Main.Tower.instance.floorStatuses[4] == Models.Main.Tower.FloorStatus.NewArrival)
				{
					Prefs.GameDataPretendIceCream.SetShouldShowNewArrivalScreen(Models.Common.NewArrival.instance.Exists(Models.Common.NewArrival.ContentType.Ice));
					if (Models.Common.NewArrival.instance.Exists(Models.Common.NewArrival.ContentType.Ice))
					{
						Instantiate<NewArrivalBackground>().contents = Models.Common.NewArrival.ContentType.Ice;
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
					// Purchase state is read again at tap time rather than reused from Prepare.
					if (Prefs.Purchasing.IsPurchased())
					{
						Container.instance.StartContents(4);
					}
					else
					{
						FlurryManager.logEvent("View.PurchaseDialog.Ice");
						// The trailing Referrer.TowerPurchase and 3 are passed through unchanged
						// to the dialog helper.
						Assemblies.Common.Utilities.UI.ShowPurchaseDialog(() =>
						{
							Container.instance.ChangeStatusToPurchased();
						}, null, true,
							Referrer.TowerPurchase, 3);
						// Cleared right after the dialog call, so on this path the tower does not
						// stay locked as it does after StartContents.
						Container.instance.lockEventReceivable = false;
					}
				})
				.Run();
		}

		/// <summary>
		/// For example, a user without a purchase gets btn_ice_lock, and after a purchase this
		/// gives btn_ice.
		/// </summary>
		public void SetLockStatus() {
			if (Prefs.Purchasing.IsPurchased()) {
				imageName = "btn_ice";
			}
			else {
				imageName = "btn_ice_lock";
			}
		}
	}
}
