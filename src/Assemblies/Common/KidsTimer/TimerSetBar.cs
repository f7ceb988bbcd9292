/*
 * A three-stop slider for 15, 30 or 60 minutes with a TimerSwitch knob. Perform places the knob at
 * x -320, 0 or 320 from value without animation, and SetTimerSwitch later tweens it to a stop over
 * 0.3 seconds.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using System.Collections;
using UnityEngine;

namespace Assemblies.Common.KidsTimer {
	/// <summary>
	/// Timer set bar.
	/// </summary>
	public class TimerSetBar : Image, IAssemblySprite {

		public delegate void SetTimerValueDelegate(int value) ;
		TimerSwitch timerSwitch;
		public int value = 30;
		public SetTimerValueDelegate SetTimerValue;

		public TimerSetBar() {}
		public override void Prepare() {
			base.Prepare();
			onPrepareDelegateList.Add(()=>{
				return true;
			});
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			timerSwitch = Instantiate<TimerSwitch> ();

			// Any other value leaves the knob wherever Instantiate put it.
			switch (value) {
			case 15:
				timerSwitch.position = new Vector2 (-320, 0);
				break;
			case 30:
				timerSwitch.position = new Vector2 (0, 0);
				break;
			case 60:
				timerSwitch.position = new Vector2 (320, 0);
				break;
			}
		}

		/// <summary>
		/// Sets the timer switch.
		/// </summary>
		/// <param name="value">15,30,60.</param>
		public void SetTimerSwitch(int value) {
			// Calls made before Perform has created the knob are ignored.
			if (timerSwitch == null) {
				return;
			}
			// An unknown value keeps pos at zero, so the knob slides to the 30 stop.
			Vector3 pos = Vector3.zero;

			switch (value) {
			case 15:
				pos = new Vector3 (-320, 0, 0);
				break;
			case 30:
				pos = new Vector3 (0, 0, 0);
				break;
			case 60:
				pos = new Vector3 (320, 0, 0);
				break;
			}
			timerSwitch.MoveTo (pos, 0.3f, EaseType.linear);
		}
	}
}
