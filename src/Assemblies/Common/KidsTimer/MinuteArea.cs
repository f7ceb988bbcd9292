/*
 * A rectangular tap target that carries a minute value. On pointer down it plays a button sound
 * and passes that value to the SetTimerValue callback.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using System.Collections;
using UnityEngine.EventSystems;

namespace Assemblies.Common.KidsTimer {
	/// <summary>
	/// Minute area.
	/// </summary>
	public class MinuteArea : Rect {
		public delegate void SetTimerValueDelegate(int value) ;
		public int value;
		public SetTimerValueDelegate SetTimerValue;

		public MinuteArea() {}
		public override void Prepare() {
			base.Prepare();
			onPrepareDelegateList.Add(()=>{
				return true;
			});
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			AddEventHandler(EventTriggerType.PointerDown,OnPointerDown);
		}

		void OnPointerDown(PointerEventData eventData) {
			// SE実行.
			ResourceLoader.instance.PlaySE("Common/SE_button_03");
			
			// TimerWindow places three of these areas, with values 15, 30 and 60. When no callback
			// is set, a tap only plays the sound.
			if (SetTimerValue != null) {
				SetTimerValue (value);
			}
		}
	}
}
