/*
 * Settings button that, on press, plays a select sound and bounces from 0.8 back to full size. It
 * then opens an external page whose address comes from a localized template.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using ZennoVik;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using ZennoVik.Tweens;

namespace Assemblies.Main.Setting
{
    public class ButtonAsct : Image, IAssemblySprite
    {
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

            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            this.sequence
                .InitOrLoad("PointerDownAsctButton")
                .PlaySE("Common/SE_Select_01")
                .Add(delegate() {
                    scale = new Vector3(0.8f, 0.8f, 1.0f);
                })
                .ScaleToWithWait(this, new Vector3(1.0f, 1.0f, 1.0f), 0.5f, EaseType.easeOutElastic, LoopType.none)
                .Add(delegate() {
                    // The External.Url.Asct template is filled with one of two hosts chosen by
                    // Debug.isDebugBuild, so development and release builds open different sites.
                    ZennoVik.Utilities.Application.OpenURL(I18N.GetString("External.Url.Asct").Sprintf(Debug.isDebugBuild ? "www.stage.app.example" : "www.app.example"));
                })
                .Run();
        }
    }
}
