/*
 * Single large app icon on the settings screen. On press it plays a select sound, bounces from 0.7
 * back to full size and then opens a fixed app URL through a URL opener, with a store page as the
 * failover.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Utilities;
using ZennoVik.Tweens;

namespace Assemblies.Main.Setting
{
    public class ButtonAppIconLarge : Image, IAssemblySprite
    {
        private URLOpener urlOpener;
        private static readonly string NORMAL_URL = "tv.zennovik.app.PretendLand:";
        private static readonly string FAILOVER_URL = "https://play.google.com/store/apps/details?id=tv.zennovik.app.PretendLand";

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate() {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            urlOpener = URLOpener.AddComponentTo(this, NORMAL_URL, FAILOVER_URL, false, false);
            // The handler is registered only after the opener is created, so a press never finds
            // urlOpener unset.
            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            this.sequence
                .InitOrLoad("PointerDownAppIconButton")
                .PlaySE("Common/SE_Select_01")
                .Add(delegate() {
                    // The bounce ends at 1.0 rather than 0.9 because this icon is never shrunk in
                    // Prepare.
                    scale = new Vector3(0.7f, 0.7f, 1.0f);
                })
                .ScaleToWithWait(this, new Vector3(1.0f, 1.0f, 1.0f), 0.5f, EaseType.easeOutElastic, LoopType.none)
                .Add(delegate() {
                    urlOpener.OpenURL();
                })
                .Run();
        }
    }
}
