using ZennoVik.Assemblies.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Common.KidsTimer {
	/// <summary>
	/// Close application.
	/// </summary>
	public class ButtonAppClose : Image,IAssemblySprite {
		public ButtonAppClose() {}
		public override void Prepare() {
			base.Prepare();
			onPrepareDelegateList.Add(()=>{
				return true;
			});
		}

		/// <summary>
		/// Perform this instance.
		/// </summary>
		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
			// Quitting is wired to pointer-down, not click, so a single touch is enough.
			AddEventHandler(EventTriggerType.PointerDown,OnPointerDown);
		}

		/// <summary>
		/// Raises the pointer down event.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		void OnPointerDown(PointerEventData eventData) {
			// Ends the whole app; on the editor this call has no effect.
			Application.Quit();
		}
	}
}
