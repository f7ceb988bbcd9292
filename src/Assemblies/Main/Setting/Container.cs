/*
 * The settings screen's container, exposed as a static singleton for its buttons. Perform builds
 * the screen's parts in order, adding the restore button only on iPhone and the purchase button
 * only while nothing has been bought. It also binds Escape to returning home. It tracks a page
 * index for the scroller and runs the purchase restore, reporting success or the failure reason in
 * a localized dialog.
 */
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using UniRx;
using UnityEngine;

namespace Assemblies.Main.Setting {
	public class Container : ZennoVik.Assemblies.Core.Container {
		private const string I18N_KEY_DIALOG_RESTORE_COMPLETED_MESSAGE = "Dialog.RestoreCompleted.Message";
		private const string I18N_KEY_DIALOG_RESTORE_COMPLETED_BUTTON_CLOSE = "Dialog.RestoreCompleted.ButtonClose";
		private const string I18N_KEY_DIALOG_RESTORE_FAILURE_MESSAGE_NO_SUBSCRIPTION = "Dialog.RestoreFailure.Message.NoSubscription";
		private const string I18N_KEY_DIALOG_RESTORE_FAILURE_MESSAGE_SUBSCRIPTION_EXPIRED = "Dialog.RestoreFailure.Message.SubscriptionExpired";
		private const string I18N_KEY_DIALOG_RESTORE_FAILURE_BUTTON_CLOSE = "Dialog.RestoreFailure.ButtonClose";
		private int currentPageIndex = 0; // 画面内のページがどれを指しているか
		private static Container _instance = null;
		public static Container instance {
			get {
				return _instance;
			}
		}
		/// <summary>
		/// This overwrites the shared instance each time a settings container wakes, so the latest
		/// one is the one buttons reach.
		/// </summary>
		public override void Awake()
		{
			_instance = this;
		}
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

			// Pressing Escape on this screen goes back to the home screen, the same way the home
			// button does.
			Root.instance.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, Root.instance.BackToHomeFromSetting);

			Instantiate<Background>();
			Instantiate<ButtonInformation>();
			if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer) Instantiate<ButtonRestore>();
			Instantiate<ButtonChildTimer>();
			Instantiate<ButtonSearchMovie>();
			Instantiate<ButtonManual>();
			Instantiate<ButtonTerms>();
			Instantiate<ButtonAsct>();
			Instantiate<ButtonContact>();
			Instantiate<CustomerNumber>();
			Instantiate<Footer>();
			Instantiate<Scroller>();
			Instantiate<Common.UI.ButtonHome>();
			// IsPurchased is read once here, so a purchase made while the screen is open does not
			// remove the button.
			if (! DAO.Prefs.Purchasing.IsPurchased()) Instantiate<ButtonPurchase>();
		}
		public void OnMovePage(int moveAmount) {
			// Moves are ignored if they would leave the range 0 to Page.AMOUNT - 1. With AMOUNT =
			// 1, a move of +1 from 0 gives 1 >= 1, so it is dropped.
			if (currentPageIndex + moveAmount < 0 || Main.Setting.Page.AMOUNT <= currentPageIndex + moveAmount) return;
			currentPageIndex += moveAmount;
			Debug.Log("Current Page Index: {0}", currentPageIndex);
		}
		public void Restore()
		{
			// When offline, a network error dialog is shown and no restore is attempted.
			if (! HTTP.isConnected) {
				UI.ShowNetworkErrorDialog(null, true, "P9");
				return;
			}
			// Individual results are ignored. Completion shows the success dialog, and an error
			// shows a failure dialog.
			Models.Common.Purchasing.RestoreAsObservable()
				.Subscribe(
					(Models.Common.Purchasing.Result result) => { },
					(System.Exception e) => {
						// Any error defaults to the no-subscription message. Only a
						// PurchaseException with status SubscriptionExpired switches it to the
						// expired message.
						string errorMessageKey = I18N_KEY_DIALOG_RESTORE_FAILURE_MESSAGE_NO_SUBSCRIPTION;
						if (e is Models.Common.Purchasing.PurchaseException) {
							Models.Common.Purchasing.PurchaseException e2 = (Models.Common.Purchasing.PurchaseException)e;
							switch (e2.status) {
								case Models.Common.Purchasing.Status.SubscriptionExpired:
									errorMessageKey = I18N_KEY_DIALOG_RESTORE_FAILURE_MESSAGE_SUBSCRIPTION_EXPIRED;
									break;
							}
						}

						string buttonCloseLabel = I18N.GetString(I18N_KEY_DIALOG_RESTORE_FAILURE_BUTTON_CLOSE);
						UI.ShowDialog(I18N.GetString(errorMessageKey), null, buttonCloseLabel);
					},
					() => {
						string buttonCloseLabel = I18N.GetString(I18N_KEY_DIALOG_RESTORE_COMPLETED_BUTTON_CLOSE);
						UI.ShowDialog(I18N.GetString(I18N_KEY_DIALOG_RESTORE_COMPLETED_MESSAGE), null, buttonCloseLabel);
					}
				);
		}
	}
}
