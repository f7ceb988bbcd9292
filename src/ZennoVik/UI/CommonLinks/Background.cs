/*
 * Raw-image background in the CommonLinks namespace. After the base Perform, it registers empty
 * pointer-down, click and up handlers. The handlers do nothing themselves; registering them makes
 * this image respond to those events.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using UnityEngine.EventSystems;

namespace ZennoVik.UI.CommonLinks
{
    public class Background : Image, IAssemblyRawImage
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

            this.AddEventHandler(EventTriggerType.PointerDown, (eventData) => {});
            this.AddEventHandler(EventTriggerType.PointerClick, (eventData) => {});
            this.AddEventHandler(EventTriggerType.PointerUp, (eventData) => {});
        }
    }
}
