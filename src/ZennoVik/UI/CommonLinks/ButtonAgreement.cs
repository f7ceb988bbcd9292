/*
 * Sprite button that opens the agreement web page: once the base Perform coroutine finishes it
 * registers a pointer-down handler, and a tap builds the page address and passes it to
 * Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;

namespace ZennoVik.UI.CommonLinks
{
    public class ButtonAgreement : Image, IAssemblySprite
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
        }

        #endregion

        #region Common Links

        void OnPointerDown(PointerEventData eventData)
        {
            ZennoVik.Utilities.UI.ChildLock(() =>
            {
                // The address is protocol, "://", domain and agreement path, each read through
                // I18N.GetString; for protocol and domain the second argument depends on
                // Debug.isDebugBuild, giving "http" and a separate domain in debug builds and
                // "https" otherwise.
                ZennoVik.Utilities.Application.OpenURL("{0}://{1}{2}".Sprintf(I18N.GetString("webpage_protocol", Debug.isDebugBuild ? "http" : "https"), I18N.GetString("webpage_base_domain", Debug.isDebugBuild ? "wv.stage.app.example" : "wv.app.example"), I18N.GetString("webpage_uri_agreement")));
            });
        }

        #endregion
    }
}
