/*
 * One of the star buttons in the child-lock puzzle. Content creates each button and sets its
 * starColor and index. The prepare step waits until both are set, then places the button at the
 * slot for its index and picks the off image for its color. Pressing shows the on image, and
 * releasing or leaving shows the off image again. Each click compares the button's color with the
 * Container's target, adding one to correctCount on a match and resetting it to zero otherwise.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZennoVik.UI.ChildLock
{
    public class ButtonStar : Image, IAssemblySprite
    {
        public Container.StarColor starColor;
        public int index = -1;
        /// <summary>
        /// Slot positions, looked up by index; there is one entry per color in
        /// Container.starColorList.
        /// </summary>
        private List<Vector2> positionList = new List<Vector2> {
            new Vector2(-270f, -169f),
            new Vector2(0f, -169f),
            new Vector2(270f, -169f),
        };

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() => {
                // StarColor values start at 1, so the default of 0 means no color has been
                // assigned yet.
                if (default(Container.StarColor) == starColor) {
                    return false;
                }
                if (-1 == index) {
                    return false;
                }
                position = positionList[index];
                imageName = "button_star_{0}_off".Sprintf(starColor.ToString().ToLower());

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            this.AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
            this.AddEventHandler(EventTriggerType.PointerUp, OnPointerUp);
            this.AddEventHandler(EventTriggerType.PointerExit, OnPointerExit);
            this.AddEventHandler(EventTriggerType.PointerClick, OnPointerClick);
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            imageName = "button_star_{0}_on".Sprintf(starColor.ToString().ToLower());
        }

        private void OnPointerUp(PointerEventData eventData)
        {
            imageName = "button_star_{0}_off".Sprintf(starColor.ToString().ToLower());
        }

        private void OnPointerExit(PointerEventData eventData)
        {
            imageName = "button_star_{0}_off".Sprintf(starColor.ToString().ToLower());
        }

        private void OnPointerClick(PointerEventData eventData)
        {
            if (starColor == Container.instance.starColor) {
                Container.instance.correctCount++;
            } else {
                Container.instance.correctCount = 0;
            }
        }
    }
}
