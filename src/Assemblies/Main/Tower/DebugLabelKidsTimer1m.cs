/*
 * Text label with no behaviour of its own: Prepare adds a delegate that always returns true, and
 * Perform only runs the base coroutine.
 */
using System.Collections;
using UnityEngine.EventSystems;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Tower
{
    public class DebugLabelKidsTimer1m: ZennoVik.Assemblies.Core.Text
    {
        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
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
