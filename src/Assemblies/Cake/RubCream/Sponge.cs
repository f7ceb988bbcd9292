/*
 * Sponge image whose sprite comes from the current cake shape and whose pointer handling has two
 * modes. Before ChangeRubMode is called, it only tracks isActive, based on the pointer hovering
 * while a cream icon is selected on the Container. After the switch, which nothing here undoes, it
 * forwards down, drag and up events to the Container.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using Models.Cake;
using Models.Cake.Enumerates;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Assemblies.Cake.RubCream
{
    public class Sponge : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        /// <summary>
        /// Set true on enter when a cream icon is selected and false on exit; it is not updated
        /// once rub mode is on.
        /// </summary>
        public bool isActive;
        /// <summary>
        /// Starts false and is set only by ChangeRubMode.
        /// </summary>
        private bool isRub;

        public override void Prepare()
        {
            base.Prepare();

            this.onPrepareDelegateList.Add(() =>
            {
                // The sprite name is the shape enum's name, so each shape needs an image with that
                // name.
                this.imageName = Models.Cake.Cake.instance.shape.ToString();

                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return this.StartCoroutine(base.Perform());

            this.AddEventHandler(EventTriggerType.PointerEnter, this.OnPointerEnter);
            this.AddEventHandler(EventTriggerType.PointerExit, this.OnPointerExit);
            this.AddEventHandler(EventTriggerType.PointerDown, this.OnPointerDown);
            this.AddEventHandler(EventTriggerType.Drag, this.OnDrag);
            this.AddEventHandler(EventTriggerType.PointerUp, this.OnPointerUp);
        }

        public void ChangeRubMode()
        {
            this.isRub = true;
        }

        private void OnPointerEnter(PointerEventData eventData)
        {
            if (isRub)
            {
                return;
            }
            if (Container.instance.selectedCreamIcon != null)
            {
                this.isActive = true;
            }
        }

        private void OnPointerExit(PointerEventData eventData)
        {
            if (isRub)
            {
                // Leaving the sponge while rubbing is reported to the Container as a pointer
                // release.
                Container.instance.OnPointerUp(eventData);
                return;
            }
            this.isActive = false;
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            if (!isRub)
            {
                return;
            }
            Container.instance.OnPointerDown(eventData);
        }

        private void OnDrag(PointerEventData eventData)
        {
            if (!isRub)
            {
                return;
            }
            Container.instance.OnDrag(eventData);
        }

        private void OnPointerUp(PointerEventData eventData)
        {
            if (!isRub)
            {
                return;
            }
            Container.instance.OnPointerUp(eventData);
        }
    }
}
