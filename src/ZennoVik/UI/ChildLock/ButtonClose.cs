/*
 * Close button of the child-lock panel. After the base Perform finishes, it listens for
 * pointer-down, calls the Container's onHide callback if one is set, and then hides the Container
 * through the current Root.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using UnityEngine.EventSystems;

namespace ZennoVik.UI.ChildLock
{
    public class ButtonClose : Image, IAssemblySprite
    {
        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() => {
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            this.AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        private void OnPointerDown(PointerEventData eventData)
        {
            if (null != Container.instance.onHide) {
                Container.instance.onHide();
            }
            Root.currentRoot.HideContainer<Container>();
        }
    }
}
