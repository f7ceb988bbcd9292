/*
 * Right-column settings button for contacting support. On press it bounces, then shows a
 * one-button dialog. That button opens a mail draft with a localized address, subject and body,
 * and the body carries the stored user device id.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using ZennoVik;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.UI.Dialog;
using ZennoVik.Utilities;
using ZennoVik.Libraries;
using ZennoVik.Tweens;

namespace Assemblies.Main.Setting
{
    public class ButtonContact : Image, IAssemblySprite
    {
        /// <summary>
        /// Also passed as the x of a Vector2 to ShowDialog below, so changing it moves this button
        /// and alters that dialog argument.
        /// </summary>
        private const float offsetX = 60.0f;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate() {
                // Mirror of the left-column formula, gap + width pulled 60 toward the middle: a
                // width of 1000 and a button of 200 give 300 - 60 = 240.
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
                .InitOrLoad("PointerDownContactButton")
                .PlaySE("Common/SE_Select_01")
                .Add(delegate() {
                    scale = new Vector3(0.8f, 0.8f, 1.0f);
                })
                .ScaleToWithWait(this, new Vector3(1.0f, 1.0f, 1.0f), 0.5f, EaseType.easeOutElastic, LoopType.none)
                .Add(delegate() {
                    ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onSingleTapButton = delegate() {
                        // The body template receives the device id, which is -1 when none was ever
                        // stored.
                        ZennoVik.Utilities.Application.OpenURL("mailto:{0}?subject={1}&body={2}".Sprintf(I18N.GetString("Support.Mail.Address.Android"), I18N.GetString("Support.Mail.Subject.Android"), I18N.GetString("Support.Mail.Body").Sprintf(GetUserDeviceId())));
                        return true;
                    };
                    UI.ShowDialog(I18N.GetString("Dialog.Support.Message"), I18N.GetString("Dialog.Support.Title"), I18N.GetString("Dialog.Support.ButtonPositive"), string.Empty, onSingleTapButton, null, null, Color.white, 0.7f, 60, 75, 60, new Vector2(offsetX, 30), null, null, null, TextAnchor.MiddleLeft, true, true);
                })
                .Run();
        }

        private int GetUserDeviceId()
        {
            // Reads this key from PreviewLabs.PlayerPrefs and returns -1 when the key is absent.
            return PreviewLabs.PlayerPrefs.GetInt("ZennoVik.Utilities.API.userDeviceId", -1);
        }
    }
}
