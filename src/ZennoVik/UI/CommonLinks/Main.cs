/*
 * Drives the shared WebView singleton for the links panel: Show sizes it, sets a load-complete
 * callback and loads the more-apps page, and Hide hides it again.
 */
using UnityEngine;
using System.Collections;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;

namespace ZennoVik.UI.CommonLinks
{
    public class Main : Base
    {
        #region Assemlby

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(()=>{
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }

        #endregion

        #region Show & Hide

        public void Show()
        {
            // The height loses 140 units and the view moves by -70 on y, so the whole 140-unit
            // band ends up on one side of the view.
            SingletonMonoBehaviour<WebView>.instance.SetDimension(Root.currentRoot.screenDimension - new Vector2(0f, 140f), new Vector2(0f, -70f));

            // Assigned before Load, so the view becomes visible only after the page has finished
            // loading.
            SingletonMonoBehaviour<WebView>.instance.onLoadComplete = () => {
                SingletonMonoBehaviour<WebView>.instance.Show();
            };

            // Same address scheme as the agreement link; the "{locale}" placeholder in the path is
            // replaced with the current I18N locale.
            SingletonMonoBehaviour<WebView>.instance.Load("{0}://{1}{2}".Sprintf(I18N.GetString("webpage_protocol", Debug.isDebugBuild ? "http" : "https"), I18N.GetString("webpage_base_domain", Debug.isDebugBuild ? "wv.stage.app.example" : "wv.app.example"), I18N.GetString("webview_uri_more_apps").Replace("{locale}", I18N.currentLocale.ToString())));
        }

        public void Hide()
        {
            SingletonMonoBehaviour<WebView>.instance.Hide(true);
        }

        #endregion
    }
}
