/*
 * Banner form of an AppLink, created by AppLink.OnFinishLoadAdvertise. It waits until appLink is
 * set, then takes its sorting order and image size. After the base Perform, it loads the remote
 * image from appLink.dataURI and opens the link on pointer-down.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using UnityEngine.EventSystems;

namespace ZennoVik.UI.CommonLinks
{
    public class AppLinkBanner : Image, IAssemblyRawImage
    {
        public AppLink appLink;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() => {
                if (null == appLink) {
                    return false;
                }
                sortingOrder = appLink.sortingOrder + 1;
                sortingOrder = appLink.sortingOrder;
                size = appLink.imageSize;
                imageSize = appLink.imageSize;

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            Behaviours.RemoteImage.AddComponentTo(this, appLink.dataURI);
            this.AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        /// <summary>
        /// Fires on pointer-down rather than on click, so the open starts as soon as the press
        /// begins.
        /// </summary>
        private void OnPointerDown(PointerEventData eventData)
        {
            appLink.Open();
        }
    }
}
