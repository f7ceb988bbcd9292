/*
 * Button that opens the links panel. After the base Perform it registers a pointer-down handler
 * and adds a ButtonMoreAppsLabel child, and a tap asks the current Root to show the CommonLinks
 * Container.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using ZennoVik.Libraries;

namespace ZennoVik.UI.CommonLinks
{
    public class ButtonMoreApps : Image, IAssemblySprite
    {
        #region IAssemblySprite

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(() =>
            {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        
            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);

            // title
            Instantiate<ButtonMoreAppsLabel>();
        }

        #endregion

        #region StartMenu

        void OnPointerDown(PointerEventData eventData)
        {
            ZennoVik.Utilities.UI.ChildLock(() => {
                // The show request runs inside Utilities.UI.ChildLock, the same wrapper the
                // agreement button uses around its URL call.
                Root.currentRoot.ShowContainer<Container>();
            });
        }

        #endregion
    }
}
