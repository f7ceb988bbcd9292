/*
 * Pedestal sprite behind an AppLink icon in Icon mode. Once appLink is set, it takes the AppLink's
 * sorting order and picks a sprite from the CommonLinks sheet, named after the anchor in snake
 * case. After Perform, it creates the AppLinkIcon and gives it the same AppLink.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using UnityEngine;

namespace ZennoVik.UI.CommonLinks
{
    public class AppLinkIconPedestal : Image, IAssemblySprite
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
                spriteSheetName = "CommonLinks";
                imageName = "app_link_icon_pedestal_{0}".Sprintf(appLink.anchor.ToString().ToLowerSnakeCase());

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            AppLinkIcon appLinkIcon = Instantiate<AppLinkIcon>();
            appLinkIcon.appLink = appLink;
        }
    }
}
