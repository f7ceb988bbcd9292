/*
 * The title sprite of the timer settings window. It does nothing beyond the base Prepare and
 * Perform steps.
 */
using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.KidsTimer {
	public class TimerTitle : Image,IAssemblySprite {
		public TimerTitle() {}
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
