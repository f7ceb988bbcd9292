/*
 * Static helpers that open shared dialogs through the current root: child lock, purchase,
 * migration and remaining trial. The purchase and migration helpers first check the stored
 * purchase state, and the purchase ones also the connection, to decide whether to show anything;
 * the migration and trial dialogs are configured through their static instance after
 * ShowContainer, and the migration dialog's contents follow the active scene name.
 */
using System;
using UnityEngine.SceneManagement;
using ZennoVik.Utilities;
using ZennoVik.Assemblies.Core;
using Models.Common;

namespace Assemblies
{
	namespace Common 
	{
		namespace Utilities
		{
			public static class UI
			{
				public static Assemblies.Common.ChildLock.Container ShowChildLock(ChildLock.Container.OnUnlockDelegate onUnlock, ZennoVik.Assemblies.Core.Rect parent = null)
				{
					// Shorthand with no show or hide callbacks.
					return ShowChildLock(onUnlock, null, null, parent);
				}

				public static Assemblies.Common.ChildLock.Container ShowChildLock(ChildLock.Container.OnUnlockDelegate onUnlock, ChildLock.Container.OnShowDelegate onShow, ChildLock.Container.OnHideDelegate onHide, ZennoVik.Assemblies.Core.Rect parent = null)
				{
					// The callbacks and optional parent are applied in the init delegate handed to
					// ShowContainer; without a parent the container is not reparented.
					Root.currentRoot.ShowContainer<ChildLock.Container>(delegate(ChildLock.Container x)
					{
						x.onShow   = onShow;
						x.onHide   = onHide;
						x.onUnlock = onUnlock;

						if(parent != null)
							x.transform.SetParent(parent.transform);
					});

					// The container is fetched from the root afterwards rather than taken from the
					// delegate argument.
					return Root.currentRoot.GetContainer<ChildLock.Container>();
				}

				public static void ShowPurchaseDialogIfNotPurchased(Action onPurchased = null, Action onClosed = null, bool useChildLock = true, Analytics.Referrer? referrer = null)
				{
					// Both outcomes that need no dialog are still reported: already purchased
					// calls onPurchased at once, offline calls onClosed; only when neither holds
					// does the dialog open, in mode 1.
					if (DAO.Prefs.Purchasing.IsPurchased()) {
						if(onPurchased != null) {
							onPurchased();
						}
					} else if (!HTTP.isConnected) {
						if(onClosed != null) {
							onClosed();
						}
					} else {
						Root.currentRoot.ShowContainer<PurchaseDialog.Container>(delegate(PurchaseDialog.Container x) {
							x.useChildLock = useChildLock;
							x.onClosed = onClosed;
							x.onPurchased = onPurchased;
							x.referrer = referrer;
							x.mode = 1;
						});
					}
				}

				public static void ShowPurchaseDialog(Action onPurchased = null, Action onClose = null, bool useChildLock = true, Analytics.Referrer? referrer = null, int mode = 1)
				{
					// Unlike ShowPurchaseDialogIfNotPurchased, both early exits return without
					// calling onPurchased or onClose.
					if (DAO.Prefs.Purchasing.IsPurchased ()) {
						return;
					}

					if (!HTTP.isConnected) {
						return;
					}

					Root.currentRoot.ShowContainer<PurchaseDialog.Container>(delegate(PurchaseDialog.Container x) {
						x.useChildLock = useChildLock;
						x.onClosed = onClose;
						x.onPurchased = onPurchased;
						x.referrer = referrer;
						x.mode = mode;
					});
				}

				public static void ShowMigrationDialog(MigrationDialog.Container.OnClickCloseButtonDelegate onClickCloseButtonDelegate, Analytics.Referrer? referrer = null)
				{
					// Nothing is shown when no purchase is stored.
					if (DAO.Prefs.Purchasing.IsPurchased())
					{
						Root.currentRoot.ShowContainer<MigrationDialog.Container>(null);
						MigrationDialog.Container.instance.onClickCloseButton = onClickCloseButtonDelegate;
						MigrationDialog.Container.instance.referrer  = referrer;

						Scene scene   = SceneManager.GetActiveScene();

						// Any scene other than Cake, Cookie, Ice or Movie selects Contents.None.
						switch(scene.name)
						{
						case "Cake":
							{
								MigrationDialog.Container.instance.current = MigrationDialog.Contents.Cake;
								break;
							}
						case "Cookie":
							{
								MigrationDialog.Container.instance.current = MigrationDialog.Contents.Cookie;
								break;
							}
						case "Ice":
							{
								MigrationDialog.Container.instance.current = MigrationDialog.Contents.Ice;
								break;
							}
						case "Movie":
							{
								MigrationDialog.Container.instance.current = MigrationDialog.Contents.Movie;
								break;
							}
						default:
							{
								MigrationDialog.Container.instance.current = MigrationDialog.Contents.None;
								break;
							}
						}
					}
				}

				public static void ShowRemainTrialDialog(Main.RemainTrialDialog.Contents currentContents, Action onPlay, Action onClose = null, Analytics.Referrer? referrer = null)
				{
					// Shown with no purchase or connection check.
					Root.currentRoot.ShowContainer<Main.RemainTrialDialog.Container>(null);
					Main.RemainTrialDialog.Container.instance.currentContents = currentContents;
					Main.RemainTrialDialog.Container.instance.onPlay 		  = onPlay;
					Main.RemainTrialDialog.Container.instance.onClose 		  = onClose;
					Main.RemainTrialDialog.Container.instance.referrer        = referrer;
				}
			}
		}
	}
}
