/*
 * Optional dialog close button. Its position comes from CalculatePositionButtonClose, and a tap
 * runs onSingleTapButtonClose and hides the dialog unless that callback returns false.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using UnityEngine.EventSystems;

namespace ZennoVik.UI.Dialog
{
    public class ButtonClose : Image, IAssemblySprite
    {
        #region IAssemblySprite

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(() =>
            {
                // The position is (0, 0, -40): the content centre, at a z further negative than
                // the -20 of the dialog buttons.
                position = Container.instance.CalculatePositionButtonClose();
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            AddEventHandler(EventTriggerType.PointerDown, DidFingerDown);
        }

        #endregion

        #region Events

        // finger tap
        public void DidFingerDown(PointerEventData eventData)
        {
            // With no close callback set, a tap always hides the dialog.
            bool isHide = true;
            if (Container.instance.onSingleTapButtonClose != null)
            {
                isHide = Container.instance.onSingleTapButtonClose();
            }

            if(isHide)
            {
                ZennoVik.Assemblies.Core.Root.currentRoot.HideContainer<Container>();
            }
        }

        #endregion
    }
}
