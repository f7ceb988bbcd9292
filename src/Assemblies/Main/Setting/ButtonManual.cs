/*
 * Right-column settings button that plays a select sound and bounces from 0.8 back to full size.
 * It then toggles the how-to-use container through Root, passing this screen's Container as the
 * second type argument.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using ZennoVik.Tweens;

namespace Assemblies.Main.Setting
{
    public class ButtonManual : Image, IAssemblySprite
    {
        private const float offsetX = 60.0f;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate() {
                // Same formula as ButtonContact, the right column of three pulled 60 toward the
                // centre: a width of 1000 and a button of 200 give 240.
                position = new Vector2((Root.instance.screenDimension.x - rect.sizeDelta.x * 3) / 4 + rect.sizeDelta.x - offsetX, position.y);
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            this.sequence
                .InitOrLoad("PointerDownFaqButton")
                .PlaySE("Common/SE_Select_01")
                .Add(delegate() {
                    scale = new Vector3(0.8f, 0.8f, 1.0f);
                })
                .ScaleToWithWait(this, new Vector3(1.0f, 1.0f, 1.0f), 0.5f, EaseType.easeOutElastic, LoopType.none)
                .Add(delegate() {
                    Root.instance.ToggleContainer<HowToUse.Container, Container>(null, true, true);
                })
                .Run();
        }
    }
}
