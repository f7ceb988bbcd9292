/*
 * Debug button that changes the saved stamp count by a fixed amount. Prepare's delegate returns
 * false until DebugRoot sets index, then places the button in a three-column grid. Perform adds a
 * label with the same index and subscribes to taps. A tap plays a sound and a bounce, adjusts and
 * clamps the stored count, then asks the enclosing DebugRoot to refresh the count display.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Main.Tower
{
    public class DebugStampAmountButton: ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        /// <summary>
        /// -1 marks an index that has not been assigned; DebugRoot assigns values 0 to 5.
        /// </summary>
        private int _index = -1;

        public int index
        {
            get
            {
                return _index;
            }
            set
            {
                if (_index != value)
                {
                    _index = value;
                }
            }
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
                    if (-1 == index)
                    {
                        return false;
                    }

                    // Columns are 320 apart starting at x = -20, and rows are 160 apart going
                    // down; index 4 is column 1 (x = 300) and row 1 (y lowered by 160).
                    position = new Vector3(-20f + 320f * (index % 3), position.y - 160f * (index / 3), 0f);

                    return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            var label = this.Instantiate<DebugStampAmountButtonLabel>();
            label.index = index;

            this.OnSingleTapAsObservable().Subscribe(SingleTap);
        }

        private void SingleTap(
            PointerEventData eventData
        )
        {
            sequence.
                InitOrLoad("SingleTapStampAmountButton").
                PlaySE("Common/SE_Select_01").
                Add(() =>
                    {
                        scale = new Vector3(0.8f, 0.8f, 0.5f);
                    }
                ).
                ScaleToWithWait(
                    this,
                    new Vector3(1.0f, 1.0f, 1.0f),
                    0.5f,
                    EaseType.easeOutElastic,
                    LoopType.none
                ).
                Add(() =>
                    {
                        var val = DAO.Prefs.GameDataReward.GetStampNum();

                        // Indexes 0 to 2 add 1, 10 and 100, and indexes 3 to 5 subtract the same
                        // amounts, matching the texts set by DebugStampAmountButtonLabel.
                        switch (index)
                        {
                            case 0:
                                val += 1;
                                break;
                            case 1:
                                val += 10;
                                break;
                            case 2:
                                val += 100;
                                break;
                            case 3:
                                val -= 1;
                                break;
                            case 4:
                                val -= 10;
                                break;
                            case 5:
                                val -= 100;
                                break;
                            default:
                                break;
                        }

                        // Keeps the result within 0 to 501: 495 plus 10 stores 501, and 5 minus 10
                        // stores 0.
                        if (0 > val)
                        {
                            val = 0;
                        }
                        else if (501 < val)
                        {
                            val = 501;
                        }

                        DAO.Prefs.GameDataReward.PutStampNum(val);

                        // Finds the DebugRoot above this button so the count display shows the
                        // value just stored.
                        gameObject.
                            GetComponentInParent<DebugRoot>().
                            SetTextOfStampAmount();
                    }
                ).
                Run();
        }

        public void Activate()
        {
            eventReceivable = true;
        }
    }
}
