/*
 * Text child of a dialog Button. The button copies its type here after creating it, and Prepare
 * then reads the matching caption and the button font size from Container.
 */
using UnityEngine;
using System.Collections;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.UI.Dialog
{
    public class ButtonLabel : Text
    {
        #region Properties

        // button type
        public Button.ButtonType buttonType;

        #endregion

        #region AssemblyText

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(() =>
            {
                // While the type is still 0, before Button has copied its own, this delegate
                // returns false and no caption is read.
                if (buttonType == 0)
                {
                    return false;
                }

                switch (buttonType)
                {
                    // positive button
                    case Button.ButtonType.Positive:
                        text = Container.instance.textButtonPositive;
                        break;

                    // negative button
                    case Button.ButtonType.Negative:
                        text = Container.instance.textButtonNegative;
                        break;
                }
                // fontSizeButton falls back to 60 when unset; CalculateSizeButton uses the same
                // value, so the caption's size matches the button width derived from it.
                fontSize = Container.instance.fontSizeButton;

                return true;
            });
        }

        #endregion

        #region Assembly

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }

        #endregion
    }
}
