/*
 * A single cup on the choice screen. Its image name is built from index inside Prepare's delegate,
 * and the image is drawn at half scale. A tap passes the index to Container.SelectCup, then tweens
 * the cup to the screen origin and up to full scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Ice.Choice
{
    public class Item : ZennoVik.Assemblies.Core.Image, IAssemblySprite
    {
        public int index = 0;

        public Item()
        {
        }

        public override void Prepare()
        {
            base.Prepare();
            onPrepareDelegateList.Add(() => {
                imageName = "icon_cup_{0:D2}".Sprintf(index);
                scale = new Vector2(0.5f, 0.5f);// スケールが大きいので小さくしておく.
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        void OnPointerDown(PointerEventData eventData)
        {
            // Cleared first so that later taps on this cup are ignored. The overlay that SelectCup
            // creates covers the other cups.
            eventReceivable = false;

            SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Ice/Choice/SE_Select");

            // カップ番号を決定する.
            Choice.Container.instance.SelectCup(index);

            sortingOrder = 3;

            var sequenceContainer = sequence.Init("SelectCup");
            sequenceContainer.Add(() => {
                MoveTo(0, 0, 1.0f, EaseType.easeOutBounce);
            });
            sequenceContainer.Add(() => {
                ScaleTo(1, 1, 1.0f, EaseType.easeOutBounce);
            });
            sequenceContainer.Run();

        }
    }
}
