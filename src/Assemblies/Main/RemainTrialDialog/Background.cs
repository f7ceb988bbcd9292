/*
 * Backdrop for the remaining-trial dialog. After the base Perform, it registers empty handlers for
 * press, release, click and three drag events. The image then receives these pointer events but
 * does nothing with them.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using UnityEngine.EventSystems;

namespace Assemblies.Main.RemainTrialDialog
{
	public class Background : Image, IAssemblySprite
	{
		public override void Prepare ()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(() => {
				return true;
			});
		}
		
		public override IEnumerator Perform ()
		{
			yield return base.StartCoroutine(base.Perform());
			// Six handlers cover down, up, click, drag, begin drag and end drag; each body is
			// empty, so they only receive the event.
			this.AddEventHandler(EventTriggerType.PointerDown, delegate(PointerEventData eventData) {});
			this.AddEventHandler(EventTriggerType.PointerUp, delegate(PointerEventData eventData) {});
			this.AddEventHandler(EventTriggerType.PointerClick, delegate(PointerEventData eventData) {});
			this.AddEventHandler(EventTriggerType.Drag, delegate(PointerEventData eventData) {});
			this.AddEventHandler(EventTriggerType.BeginDrag, delegate(PointerEventData eventData) {});
			this.AddEventHandler(EventTriggerType.EndDrag, delegate(PointerEventData eventData) {});
		}
	}
}
