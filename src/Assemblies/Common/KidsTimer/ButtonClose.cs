using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using System.Collections;
using UnityEngine.EventSystems;

namespace Assemblies.Common.KidsTimer {
	/// <summary>
	/// BUtton close.
	/// </summary>
	public class ButtonClose : Image, IAssemblySprite {
		public delegate void CloseDialogDelegate();
		/// <summary>
		/// Set by the owning window; when it is left null, a press only plays the sound.
		/// </summary>
		public CloseDialogDelegate CloseDialog;

		public ButtonClose() {}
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
			// Acts on pointer-down rather than click.
			AddEventHandler(EventTriggerType.PointerDown,OnPointerDown);
		}

		/// <summary>
		/// Raises the pointer down event.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		void OnPointerDown(PointerEventData eventData) {
			// SE実行.
			ResourceLoader.instance.PlaySE("Common/SE_button_02");
			
			if (CloseDialog != null) {
				CloseDialog();
			}
		}
	}
}
