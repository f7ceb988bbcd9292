/*
 * Ribbon button of the child-lock check. Content assigns its index and color after creating it.
 * Pressing shrinks the button, and releasing or leaving restores its size. Each click counts as a
 * tap on the Container, and it also counts as correct when its color matches the Container's
 * chosen color.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Assemblies.Common.ChildLock
{
    public class ButtonRibbon : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        /// <summary>
        /// Slots for index 0 to 2: left, middle and right on one row, 300 units apart.
        /// </summary>
        private static readonly Vector2[] POSITIONS = { new Vector2(-300f, -150f), new Vector2(0f, -150f), new Vector2(300f, -150f) };

        /// <summary>
        /// -1 means not yet assigned, and the prepare check returns false for it.
        /// </summary>
        private int _index = -1;
        public int index
        {
            get
            {
                return this._index;
            }
            set
            {
                if (this._index != value)
                {
                    this._index = value;
                }
            }
        }

        /// <summary>
        /// UnKnown means no color yet, and the prepare check returns false for it as well.
        /// </summary>
        private Container.RibbonColor _ribbonColor = Container.RibbonColor.UnKnown;
        public Container.RibbonColor ribbonColor
        {
            get
            {
                return this._ribbonColor;
            }
            set
            {
                if (this._ribbonColor != value)
                {
                    this._ribbonColor = value;
                }
            }
        }

        private Vector3 defaultScale;

        public override void Prepare()
        {
            base.Prepare();

            this.onPrepareDelegateList.Add(() =>
            {
                if (this.index == -1)
                {
                    return false;
                }

                if (this.ribbonColor == Container.RibbonColor.UnKnown)
                {
                    return false;
                }

                // Captured before any press so the release and exit handlers can undo the 0.75
                // shrink.
                this.defaultScale = this.scale;
                this.position = POSITIONS[this.index];
                // Sprite numbers start at 01: Yellow (0) gives button_ribbon_01 and Red (2) gives
                // button_ribbon_03.
                this.imageName = "button_ribbon_{0:D2}".Sprintf(new object[] { (int) this.ribbonColor + 1 });

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return this.StartCoroutine(base.Perform());

            this.AddEventHandler(EventTriggerType.PointerDown, this.OnPointerDown);
            this.AddEventHandler(EventTriggerType.PointerUp, this.OnPointerUp);
            this.AddEventHandler(EventTriggerType.PointerExit, this.OnPointerExit);
            this.AddEventHandler(EventTriggerType.PointerClick, this.OnPointerClick);
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            // Multiplies instead of setting a size, so it relies on up or exit restoring
            // defaultScale before the next press.
            this.scale *= 0.75f;
        }

        private void OnPointerUp(PointerEventData eventData)
        {
            this.scale = this.defaultScale;
        }

        private void OnPointerExit(PointerEventData eventData)
        {
            this.scale = this.defaultScale;
        }

        private void OnPointerClick(PointerEventData eventData)
        {
            // The correct count must rise before the tap count, because setting tapAmounts
            // triggers the Container's check. On the third tap it unlocks only if all three taps
            // were correct, and otherwise it closes.
            if (this.ribbonColor == Container.instance.ribbonColor)
            {
                Container.instance.correctAmounts++;
            }
            Container.instance.tapAmounts++;
        }
    }
}
