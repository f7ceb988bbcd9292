/*
 * Text label for the saved stamp count, read from the reward preferences on prepare and again on
 * each SetText call. DebugStampAmountBackground forwards that call after a stamp button changes
 * the count.
 */
using System.Collections;
using UnityEngine.EventSystems;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Tower
{
    public class DebugStampAmountLabel: ZennoVik.Assemblies.Core.Text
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
            text = ZennoVik.StringExtension.Sprintf("スタンプ数: {0}", DAO.Prefs.GameDataReward.GetStampNum());
        }
    }
}
