/*
 * A raw-image backdrop for the time-up screen. After the base Perform, it registers handlers for
 * six pointer and drag events, and every one of those handlers does nothing.
 */
using ZennoVik.Assemblies.Core;
using System.Collections;
using UnityEngine.EventSystems;

namespace Assemblies.Common.KidsTimer {
	/// <summary>
	/// Background.
	/// </summary>
	public class Background : Image,IAssemblyRawImage {
		public Background() {}
		public override void Prepare() {
			base.Prepare();
			onPrepareDelegateList.Add(()=>{
				return true;
			});
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
            // Registering these empty handlers makes this image the receiver of presses and drags,
            // so that input landing on it stops here instead of reaching the parts behind it.
            AddEventHandler(EventTriggerType.PointerDown, (PointerEventData eventData)=> {return;});
		    AddEventHandler(EventTriggerType.PointerUp, (PointerEventData eventData)=> {return;});
		    AddEventHandler(EventTriggerType.PointerClick, (PointerEventData eventData)=> {return;});
		    AddEventHandler(EventTriggerType.Drag, (PointerEventData eventData)=> {return;});
		    AddEventHandler(EventTriggerType.BeginDrag, (PointerEventData eventData)=> {return;});
		    AddEventHandler(EventTriggerType.EndDrag , (PointerEventData eventData)=> {return;});
		}
	}
}
