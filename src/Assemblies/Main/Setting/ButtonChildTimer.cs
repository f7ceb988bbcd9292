/*
 * Left-column settings button that opens the kids timer. On press it bounces and then adds the
 * timer background and window to the current container.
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
    public class ButtonChildTimer : Image, IAssemblySprite
    {
        private const float offsetX = 60.0f;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(delegate() {
                // Three equal columns with four equal gaps; the left column centre is -(gap +
                // width), moved 60 toward the middle. A width of 1000 and a button of 200 give a
                // gap of 100 and x = -300 + 60 = -240.
                position = new Vector2(- ((Root.instance.screenDimension.x - rect.sizeDelta.x * 3) / 4 + rect.sizeDelta.x) + offsetX, position.y);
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
                .InitOrLoad("PointerDownChildTimerButton")
                .PlaySE("Common/SE_Select_01")
                .Add(delegate() {
                    scale = new Vector3(0.8f, 0.8f, 1.0f);
                })
                .ScaleToWithWait(this, new Vector3(1.0f, 1.0f, 1.0f), 0.5f, EaseType.easeOutElastic, LoopType.none)
                .Add(delegate() {
                    // The timer window is instantiated through the Background returned by the
                    // first call, not directly on the container.
                    Container.instance
                        .Instantiate<Common.KidsTimer.Background>()
                        .Instantiate<Common.KidsTimer.TimerWindow>();
                })
                .Run();
        }
    }
}
