/*
 * The knob sprite used by both TimerBar and TimerSetBar. Its owners either set its position
 * directly or tween it with MoveTo.
 */
using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.KidsTimer {
	public class TimerSwitch : Image,IAssemblySprite {
		public TimerSwitch() {}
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
		}
	}
}
