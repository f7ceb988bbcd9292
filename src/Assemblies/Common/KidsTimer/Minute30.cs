/*
 * The 30-minute label sprite. TimerWindow swaps it between on_30minute and off_30minute and hides
 * it while the timer is off.
 */
using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.KidsTimer {
	public class Minute30 : Image,IAssemblySprite {
		public Minute30() {}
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
