/*
 * Positive or negative dialog button. In Prepare it takes its size and position from Container's
 * layout methods. In Perform it adds a ButtonLabel of the same type. A tap runs the matching
 * Container callback, and the callback's return value decides whether the dialog is hidden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Libraries;
using ZennoVik.Utilities;


namespace ZennoVik.UI.Dialog
{
    public class Button : Image, IAssemblySprite
    {
        #region Properties

        // button type
        public enum ButtonType
        {
            /// <summary>
            /// Numbering starts at 1, so the default value 0 marks a button whose type has not been
            /// set; Negative is 2.
            /// </summary>
            Positive = 1,
            Negative,
        }
        public ButtonType buttonType;

        #endregion

        #region AssemblyImage

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(()=>{
                // Content sets buttonType right after Instantiate; while the type is still 0 this
                // delegate returns false and no layout is taken.
                if(buttonType == 0)
                {
                    return false;
                }

                size = Container.instance.CalculateSizeButton();
                imageSize = Container.instance.CalculateSizeButton();
                // With two captions the Positive button sits right of centre and the Negative one
                // left; with one it is centred.
                position = Container.instance.CalculatePositionButton(buttonType);

                return true;
            });
        }

        #endregion

        #region Assembly

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // label
            var buttonLabel = Instantiate<ButtonLabel>();
            buttonLabel.buttonType = buttonType;

            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        #endregion

        #region DialogButton

        void OnPointerDown(PointerEventData eventData)
        {
            // With no callback isHide stays true and the dialog closes; a callback that returns
            // false keeps it open.
            bool isHide = true;
            switch (buttonType)
            {
                // positive button
                case ButtonType.Positive:
                    if(Container.instance.onSingleTapButtonPositive != null)
                    {
                        isHide = Container.instance.onSingleTapButtonPositive();
                    }
                    break;

                // negative button
                case ButtonType.Negative:
                    if (Container.instance.onSingleTapButtonNegative != null)
                    {
                        isHide = Container.instance.onSingleTapButtonNegative();
                    }
                    break;
            }
            
            if (isHide)
            {
                Root.currentRoot.HideContainer<Container>();
            }
        }

        #endregion
    }
}
