/*
 * A raw image that SelectCup places over the cup choice to take input while the decision sequence
 * plays.
 */
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;
using Models;

namespace Assemblies.Ice.Choice
{
    public class Overlay : ZennoVik.Assemblies.Core.Image, IAssemblyRawImage
    {
        public Overlay()
        {
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() => {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // EventSystemをブロック.
            AddEventHandler(EventTriggerType.PointerDown, (eventData) => {});
            // The handlers do nothing. Registering them for the press, click and drag events is
            // what lets the overlay take those events instead of the cups beneath it.
            AddEventHandler(EventTriggerType.PointerUp, (eventData) => {});
            AddEventHandler(EventTriggerType.PointerClick, (eventData) => {});
            AddEventHandler(EventTriggerType.Drag, (eventData) => {});
            AddEventHandler(EventTriggerType.BeginDrag, (eventData) => {});
            AddEventHandler(EventTriggerType.EndDrag, (eventData) => {});
        }
    }
}
