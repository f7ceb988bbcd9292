/*
 * Debug text label for the remaining trial count in the purchasing preferences, set on prepare and
 * again on each SetText call.
 */
using System.Collections;
using UnityEngine.EventSystems;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Tower
{
    public class DebugLabelRemainTrialTimes: ZennoVik.Assemblies.Core.Text
    {
        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
                    SetText();

                    return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }

        public void SetText()
        {
            var val = DAO.Prefs.Purchasing.GetTicketRemain();

            // Negative stored counts are shown as zero, so a stored value of -2 displays 0;
            // non-negative counts pass through unchanged.
            if (0 > val)
            {
                val = 0;
            }

            text = ZennoVik.StringExtension.Sprintf("残りお試し回数: {0}", val);
        }
    }
}
