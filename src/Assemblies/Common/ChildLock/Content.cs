/*
 * Child-lock panel that builds its children once base setup is done. It adds the close button,
 * title background, title, color label and description. Then it creates one ButtonRibbon for each
 * entry of Container.ribbonColorList, in list order. Deactivate stops the close button and all
 * ribbon buttons from receiving further events.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assemblies.Common.ChildLock
{
    public class Content : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        private ButtonClose buttonClose;
        private ButtonRibbon[] buttonRibbons;

        public override void Prepare()
        {
            base.Prepare();

            this.onPrepareDelegateList.Add(() =>
            {
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return this.StartCoroutine(base.Perform());

            this.buttonClose = this.Instantiate<ButtonClose>();
            var contentTitleBackground = this.Instantiate<ContentTitleBackground>();
            var contentTitle = this.Instantiate<ContentTitle>();
            var contentRibbonColor = this.Instantiate<ContentRibbonColor>();
            var contentDescription = this.Instantiate<ContentDescription>();

            // The list was shuffled by the Container during its prepare step, so the list order
            // sets which slot each color appears in.
            this.buttonRibbons = new ButtonRibbon[Container.ribbonColorList.Count];
            for (int i = 0; i < Container.ribbonColorList.Count; i++)
            {
                this.buttonRibbons[i] = this.Instantiate<ButtonRibbon>();
                this.buttonRibbons[i].index = i;
                this.buttonRibbons[i].ribbonColor = Container.ribbonColorList[i];
            }
        }

        public void Deactivate()
        {
            // buttonClose and buttonRibbons stay null until Perform has created them.
            this.buttonClose.DeactivateEventReceivable();

            for (int index = 0; index < this.buttonRibbons.Length; index++)
            {
                this.buttonRibbons[index].DeactivateEventReceivable();
            }
        }
    }
}
