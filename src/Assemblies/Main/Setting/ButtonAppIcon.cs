/*
 * One of four app icons in a row on the settings screen. Once index is assigned it picks its
 * sprite, places itself in an evenly spaced row and shrinks to 0.9. On press it bounces and opens
 * that app through a URL opener, with its store page as the failover.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using ZennoVik;
using ZennoVik.Assemblies;
using ZennoVik.Behaviours;
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using ZennoVik.Tweens;

namespace Assemblies.Main.Setting
{
    public class ButtonAppIcon : Image, IAssemblySprite
    {
        private URLOpener urlOpener;
        private int _index = -1;
        /// <summary>
        /// Entry i pairs with FAILOVER_URLS[i]. Perform indexes both arrays with index, so index
        /// must stay within 0–3.
        /// </summary>
        private static readonly string[] NORMAL_URLS = new string[] {
            "tv.zennovik.app.PretendLand:",
            "tv.zennovik.app.ThomasPuzzle:",
            "tv.zennovik.app.KyoroChanAdventure02:",
            "tv.zennovik.app.PretendLunchBox:"
        };
        private static readonly string[] FAILOVER_URLS = new string[] {
            "https://play.google.com/store/apps/details?id=tv.zennovik.app.PretendLand",
            "https://play.google.com/store/apps/details?id=tv.zennovik.app.ThomasPuzzle",
            "https://play.google.com/store/apps/details?id=tv.zennovik.app.KyoroChanAdventure02",
            "https://play.google.com/store/apps/details?id=tv.zennovik.app.PretendLunchBox"
        };

        public int index {
            get { return _index; }
            set {
                if (this._index != value) {
                    this._index = value;
                }
            }
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate() {
                if (index == -1) {
                    return false;
                }

                // index + 1 is formatted with two digits, so index 0 loads app_icon_01.
                this.imageName = "app_icon_{0:D2}".Sprintf(index + 1);
                
                // Four icons and five equal gaps fill the screen width; a width of 1000 and an
                // icon of 180 give (1000 - 720) / 5 = 56.
                float padding = (Root.instance.screenDimension.x - rect.sizeDelta.x * 4) / 5;

                // Centres the row: with those numbers index 0 lands at -(84 + 270) = -354, and
                // each step adds 236, so index 3 lands at 354. The unscaled size is used because
                // the 0.9 scale is applied afterwards.
                position = new Vector2(- (padding * 1.5f + rect.sizeDelta.x * 1.5f) + (rect.sizeDelta.x + padding) * index, position.y);
                scale *= 0.9f;
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            LabelAppIcon label = Instantiate<LabelAppIcon>();
            label.index = index;

            urlOpener = URLOpener.AddComponentTo(this, NORMAL_URLS[index], FAILOVER_URLS[index], false, false);
            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            this.sequence
                .InitOrLoad("PointerDownAppIconButton")
                .PlaySE("Common/SE_Select_01")
                .Add(delegate() {
                    // The press starts at 0.7 and springs back to 0.9, the resting scale set in
                    // Prepare, before the URL opens.
                    scale = new Vector3(0.7f, 0.7f, 1.0f);
                })
                .ScaleToWithWait(this, new Vector3(0.9f, 0.9f, 1.0f), 0.5f, EaseType.easeOutElastic, LoopType.none)
                .Add(delegate() {
                    urlOpener.OpenURL();
                })
                .Run();
        }
    }
}
