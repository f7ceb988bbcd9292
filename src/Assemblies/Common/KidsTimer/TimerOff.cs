/*
 * The OFF icon sprite. TimerWindow.SetTimerState shows off_1 on it while the timer is off and
 * off_0 while it is on.
 */
using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.KidsTimer {
	public class TimerOff : Image,IAssemblySprite {
		public TimerOff() {}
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
