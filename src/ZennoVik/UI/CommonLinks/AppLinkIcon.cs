/*
 * Icon image of an AppLink, created by AppLinkIconPedestal to sit over the pedestal sprite. Once
 * appLink is set, it copies the sorting order and image size and offsets itself according to the
 * AppLink's anchor. It then loads the remote image and opens the link on pointer-down.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZennoVik.UI.CommonLinks
{
    public class AppLinkIcon : Image, IAssemblyRawImage
    {
        /// <summary>
        /// Offset for each anchor: left anchors shift x by -10 and right anchors by +10, top
        /// anchors shift y by -25 and bottom anchors by +25, and center anchors leave that axis at
        /// 0. For example, TopLeft gives (-10, -25). An anchor with no entry makes the lookup in
        /// Prepare throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<Assemblies.Core.Rect.Anchor, Vector2> positionMap = new Dictionary<Assemblies.Core.Rect.Anchor, Vector2> {
            {Assemblies.Core.Rect.Anchor.TopLeft,      new Vector2(-10f, -25f)},
            {Assemblies.Core.Rect.Anchor.TopCenter,    new Vector2(  0f, -25f)},
            {Assemblies.Core.Rect.Anchor.TopRight,     new Vector2( 10f, -25f)},
            {Assemblies.Core.Rect.Anchor.MiddleLeft,   new Vector2(-10f, +0f)},
            {Assemblies.Core.Rect.Anchor.MiddleCenter, new Vector2(  0f, +0f)},
            {Assemblies.Core.Rect.Anchor.MiddleRight,  new Vector2( 10f, +0f)},
            {Assemblies.Core.Rect.Anchor.BottomLeft,   new Vector2(-10f, +25f)},
            {Assemblies.Core.Rect.Anchor.BottomCenter, new Vector2(  0f, +25f)},
            {Assemblies.Core.Rect.Anchor.BottomRight,  new Vector2( 10f, +25f)},
        };

        public AppLink appLink;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() => {
                if (null == appLink) {
                    return false;
                }
                sortingOrder = appLink.sortingOrder + 2;
                sortingOrder = appLink.sortingOrder;
                // Looked up by the AppLink's anchor, the same anchor that chooses the pedestal
                // sprite.
                position = positionMap[appLink.anchor];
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

        private void OnPointerDown(PointerEventData eventData)
        {
            appLink.Open();
        }
    }
}
