/*
 * Debug buttons for purchase state. The paid product button cycles the stored status on each tap:
 * purchased becomes free trial, free trial becomes no subscription, and anything else becomes
 * subscription. It also enables or disables the remaining-trial button through the parent
 * DebugRoot. The remaining-trial button lowers the stored ticket count by one per tap and refills
 * it when it runs out. It grays itself out in Prepare when already purchased. Both use the same
 * canvas group check and tap bounce.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using ZennoVik;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Main.Tower
{
    /// <summary>課金状態を切り替える</summary>
    public class DebugButtonPaidProduct :
            ZennoVik.Assemblies.Core.Image, IAssemblySprite
    {

        DebugLabelPaidProduct label;

        public override void Prepare()
        {
            base.Prepare();


            onPrepareDelegateList.Add(
                () => {
                    AddCanvasGroup();
					return true;
                }
            );

            onPrepareDelegateList.Add(
                () => {
                    if(uCanvasGroup == null) {
                        return false;
                    }

					return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());


			label = Instantiate<DebugLabelPaidProduct>();

            this.OnSingleTapAsObservable().Subscribe(SingleTap);
        }

        void SingleTap(PointerEventData eventData)
        {
            sequence.InitOrLoad("SingleTapPaidProductButton")
                    .PlaySE("Common/SE_Select_01")
                    .Add(
                        () => {
                            scale = new Vector3(0.8f, 0.8f, 0.5f);
                        }
            )
            .ScaleToWithWait(this, new Vector3(1, 1, 1), 0.5f, EaseType.easeOutElastic)
            .Add(
                () => {

                    // Both downgrades clear the expiry to 0, and the upgrade sets it one month
                    // from now as a Unix timestamp.
                    if(DAO.Prefs.Purchasing.IsPurchased()) {
						// 購入済みなら無料トライアルに戻す
						DAO.Prefs.Purchasing.PutStatus(Models.Common.Purchasing.Status.FreeTrial);
						DAO.Prefs.Purchasing.PutExpireTimestamp(0);

						// DebugRoot is looked up through the parent hierarchy; the trial-count
						// button is enabled after either downgrade and disabled after the upgrade.
						gameObject.GetComponentInParent<DebugRoot>().SetActivateRemainTrialTimes(true);
					}
					else if(DAO.Prefs.Purchasing.IsFreeTrial()) {
						// 無料トライアル中なら非購入にする
						DAO.Prefs.Purchasing.PutStatus(Models.Common.Purchasing.Status.NoSubscription);
						DAO.Prefs.Purchasing.PutExpireTimestamp(0);

						gameObject.GetComponentInParent<DebugRoot>().SetActivateRemainTrialTimes(true);
					}
					else {
						// 非購入なら購入済みにして、回数制限ボタンを無効にする
						DAO.Prefs.Purchasing.PutStatus(Models.Common.Purchasing.Status.Subscription);
						DAO.Prefs.Purchasing.PutExpireTimestamp(DateTime.Now.AddMonths(1).UnixTimestamp());

						gameObject.GetComponentInParent<DebugRoot>().SetActivateRemainTrialTimes(false);
					}

					// The label shows the status read back from prefs, not the value just written.
					label.SetText(DAO.Prefs.Purchasing.GetStatus());
				}
            )
            .Run();
        }

        public void Activate()
        {
			eventReceivable = true;
		}
    }

    public class DebugButtonRemainTrialTimes :
            ZennoVik.Assemblies.Core.Image, IAssemblySprite
    {

        DebugLabelRemainTrialTimes label;

        public override void Prepare()
        {
            base.Prepare();


            onPrepareDelegateList.Add(
                () => {
                    AddCanvasGroup();
					return true;
                }
            );

            onPrepareDelegateList.Add(
                () => {
                    if(uCanvasGroup == null) {
                        return false;
                    }

                    // Gray state comes from the current purchase status, which the paid product
                    // button may have changed since this button was last shown.
                    if(DAO.Prefs.Purchasing.IsPurchased()) {
                        // 購入してすでにグレーアウトしているかもしれないから
                        Deactivate();
                    }
                    else {
                        Activate();
                    }

					return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());


			label = Instantiate<DebugLabelRemainTrialTimes>();


            this.OnSingleTapAsObservable().Subscribe(SingleTap);
        }

        void SingleTap(PointerEventData eventData)
        {
            sequence.InitOrLoad("SingleTapRemainTrialTimesButton")
                    .PlaySE("Common/SE_Select_01")
                    .Add(
                        () => {
                            scale = new Vector3(0.8f, 0.8f, 0.5f);
                        }
            )
            .ScaleToWithWait(this, new Vector3(1, 1, 1), 0.5f, EaseType.easeOutElastic)
            .Add(
                () => {

                    // Example: 3 becomes 2, 1 becomes 0, and the next tap at 0 refills to 10; a
                    // negative count is refilled as well.
                    if(DAO.Prefs.Purchasing.GetTicketRemain() <= 0) {
						// リセット
						DAO.Prefs.Purchasing.PutTicketRemain(10);
					}
					else {
						DAO.Prefs.Purchasing.PutTicketRemain(DAO.Prefs.Purchasing.GetTicketRemain() - 1);
					}

                    label.SetText();
                }
            )
            .Run();
        }

        /// <summary>
        /// true maps to Activate, false to Deactivate.
        /// </summary>
        public void SetActivate(bool activate)
        {
            if(activate) {
                Activate();
            }
            else {
                Deactivate();
            }
        }

        /// <summary>
        /// Active means tappable at full opacity.
        /// </summary>
        void Activate()
        {
			eventReceivable = true;
			alpha = 1f;
		}

		/// <summary>
		/// Inactive means not tappable and drawn at half opacity.
		/// </summary>
		void Deactivate()
		{
			eventReceivable = false;
			alpha = 0.5f;
		}
	}
}
