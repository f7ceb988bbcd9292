/*
 * Debug text label for the stored purchasing status. On prepare it reads the status from the
 * purchasing preferences, and SetText turns it into label text through a fixed lookup table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Tower
{
    public class DebugLabelPaidProduct: ZennoVik.Assemblies.Core.Text
    {
        /// <summary>
        /// Holds one label per listed purchasing status; SetText indexes this dictionary directly,
        /// so a status missing from it throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Models.Common.Purchasing.Status, string> LABEL_MAP = new Dictionary<Models.Common.Purchasing.Status, string> { { Models.Common.Purchasing.Status.Subscription, "課金済" }, { Models.Common.Purchasing.Status.FreeTrial, "試用中" }, { Models.Common.Purchasing.Status.NoSubscription, "未購入" }, { Models.Common.Purchasing.Status.Cancelled, "ユーザキャンセル済" }, { Models.Common.Purchasing.Status.SubscriptionExpired, "購読期間切れ" }, { Models.Common.Purchasing.Status.FreeTrialExpired, "試用期間切れ" }, { Models.Common.Purchasing.Status.FreeTrialInsufficient, "試用回数切れ" }, { Models.Common.Purchasing.Status.Unauthorized, "不正" } };

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
                    // The status is read here at prepare time; a later change to the stored status
                    // needs another SetText call before it appears.
                    SetText(
                        DAO.Prefs.Purchasing.GetStatus()
                    );

                    return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }

        public void SetText(
            Models.Common.Purchasing.Status status
        )
        {
            text = LABEL_MAP[status];
        }
    }
}
