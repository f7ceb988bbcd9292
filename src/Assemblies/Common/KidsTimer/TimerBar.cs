/*
 * An on/off toggle bar with a TimerSwitch knob as its child. Perform places the knob at x -36 and
 * shows bar_on when isSwitchOn is already true, or at x 36 otherwise. Each press flips the state,
 * swaps between bar_on and bar_off, moves the knob and reports the new state through
 * SetTimerState.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Common.KidsTimer {
	/// <summary>
	/// Timer bar.
	/// </summary>
	public class TimerBar : Image, IAssemblySprite {

		public delegate void SetTimerStateDelegate(bool state) ;
		TimerSwitch timerSwitch;
		public bool isSwitchOn = false;
		public SetTimerStateDelegate SetTimerState;

		public TimerBar() {}
		public override void Prepare() {
			base.Prepare();
			onPrepareDelegateList.Add(()=>{
				return true;
			});
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			timerSwitch = Instantiate<TimerSwitch> ();
			if (isSwitchOn == true ) {
				timerSwitch.position = new Vector2 (-36, 0);
				imageName = "bar_on";
			} else {
				timerSwitch.position = new Vector2 (36, 0);
				isSwitchOn = false;
			}

			AddEventHandler(EventTriggerType.PointerDown,OnPointerDown);
		}

		/// <summary>
		/// Raises the pointer down event.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		void OnPointerDown(PointerEventData eventData) {
			// SE実行.
			ResourceLoader.instance.PlaySE("Common/SE_button_03");
			
			// The knob jumps straight to its new position here, unlike the tweened move in
			// TimerSetBar.
			if (!isSwitchOn) {
				imageName = "bar_on";
				timerSwitch.position = new Vector2 (-36, 0);
				isSwitchOn = true;
			} else {
				imageName = "bar_off";
				timerSwitch.position = new Vector2 (36, 0);
				isSwitchOn = false;
			}

			if (SetTimerState != null) {
				SetTimerState (isSwitchOn);
			}
		}
	}
}
