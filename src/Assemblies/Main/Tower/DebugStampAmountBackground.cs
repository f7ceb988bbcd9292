using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Main.Tower
{
    /// <summary>
    /// Background that owns the stamp count label and passes refresh requests on to it.
    /// </summary>
    public class DebugStampAmountBackground: ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        private DebugStampAmountLabel label;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
                    AddCanvasGroup(
                        false,
                        false
                    );

                    return true;
                }
            );

            // Holds preparation back until the canvas group exists.
            onPrepareDelegateList.Add(() =>
                {
                    if (null == uCanvasGroup)
                    {
                        return false;
                    }

                    return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            label = this.Instantiate<DebugStampAmountLabel>();
        }

        public void SetText()
        {
            // label is only assigned in Perform, so calling this before Perform has run throws.
            label.SetText();
        }
    }
}
