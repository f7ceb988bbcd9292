/*
 * Text label placed on a debug stamp-amount button. The button copies its own index here, and
 * Prepare turns that index into the text for the amount the button applies on a tap.
 */
using System.Collections;
using UnityEngine.EventSystems;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Tower
{
    public class DebugStampAmountButtonLabel: ZennoVik.Assemblies.Core.Text
    {
        /// <summary>
        /// -1 means not yet assigned; the prepare delegate returns false while index stays -1.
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

                    // Indexes 0 to 2 show +1, +10 and +100, and 3 to 5 show -1, -10 and -100, in
                    // the same order DebugStampAmountButton uses to change the count; any other
                    // value leaves the text unchanged.
                    switch (index)
                    {
                        case 0:
                            text = "+1";
                            break;
                        case 1:
                            text = "+10";
                            break;
                        case 2:
                            text = "+100";
                            break;
                        case 3:
                            text = "-1";
                            break;
                        case 4:
                            text = "-10";
                            break;
                        case 5:
                            text = "-100";
                            break;
                        default:
                            break;
                    }

                    return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
