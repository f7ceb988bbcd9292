/*
 * Message text of the dialog. Its Prepare takes position and area from Container's Calculate
 * methods and copies text, font size and alignment, with rich text enabled.
 */
using UnityEngine;
using System.Collections;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.UI.Dialog
{
    public class ContentMessage : Text
    {
        #region AssemblyText

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(()=> {
                position = Container.instance.CalculatePositionContentMessage();
                // The area height covers at most ten lines at 1.5 × the font size, so longer
                // messages exceed it.
                areaSize = Container.instance.CalculateSizeContentMessage();

                isRitchText = true;
                text = Container.instance.textMessage;
                fontSize = Container.instance.fontSizeMessage;
                textAlignment = Container.instance.textAnchorMessage;

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }

        #endregion
    }
}
