/*
 * Dialog panel. In Prepare it takes its size from CalculateSizeContent. In Perform it always
 * creates the message, creates title and buttons only for non-empty texts, and adds the close
 * button only when showButtonClose is set.
 */
using UnityEngine;
using System.Collections;
using ZennoVik.Assemblies.Core;

namespace ZennoVik.UI.Dialog
{
    public class Content : Image, IAssemblySprite
    {
        #region Assembly

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(()=>{
                // size and imageSize both get the full content box, each from a separate call with
                // the same inputs.
                size = Container.instance.CalculateSizeContent();
                imageSize = Container.instance.CalculateSizeContent();
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
            // message
            Instantiate<ContentMessage>();

            // title
            if (!string.IsNullOrEmpty(Container.instance.textTitle))
            {
                Instantiate<ContentTitle>();
            }

            // button positive
            if (!string.IsNullOrEmpty(Container.instance.textButtonPositive))
            {
                var buttonPositive = Instantiate<Button>();
                // buttonType is set after Instantiate returns. The prepare delegates of Button and
                // ButtonLabel return false while it is still 0.
                buttonPositive.buttonType = Button.ButtonType.Positive;
            }

            // button negative
            if (!string.IsNullOrEmpty(Container.instance.textButtonNegative))
            {
                var buttonNegative = Instantiate<Button>();
                buttonNegative.buttonType = Button.ButtonType.Negative;
            }

            // button close
            if (Container.instance.showButtonClose)
            {
                Instantiate<ButtonClose>();
            }
        }

        #endregion
    }
}
