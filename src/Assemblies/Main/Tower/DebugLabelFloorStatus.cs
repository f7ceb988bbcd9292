/*
 * Debug text label for the tower's debug floor status. On prepare it re-applies the status already
 * stored on the Tower model. SetNextFloorStatus both stores a new status on the model and rewrites
 * the label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Tower
{
    public class DebugLabelFloorStatus: ZennoVik.Assemblies.Core.Text
    {
        private static readonly string LABEL_PREFIX = "キャラアニメ: ";
        /// <summary>
        /// Maps each of the four listed floor statuses to its label text; any status missing here
        /// makes the lookup in SetNextFloorStatus throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Models.Main.Tower.FloorStatus, string> LABELS = new Dictionary<Models.Main.Tower.FloorStatus, string> { { Models.Main.Tower.FloorStatus.Nothing, "未設定" }, { Models.Main.Tower.FloorStatus.Normal, "通常" }, { Models.Main.Tower.FloorStatus.NewArrival, "新着" }, { Models.Main.Tower.FloorStatus.Sleep, "睡眠" } };

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
                    SetNextFloorStatus(Models.Main.Tower.instance.debugFloorStatus);

                    return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }

        public void SetNextFloorStatus(
            Models.Main.Tower.FloorStatus nextFloorStatus
        )
        {
            Models.Main.Tower.instance.debugFloorStatus = nextFloorStatus;

            text = LABEL_PREFIX + LABELS[nextFloorStatus];
        }
    }
}
