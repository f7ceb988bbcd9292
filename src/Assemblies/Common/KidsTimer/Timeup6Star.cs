using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.KidsTimer {
	/// <summary>
	/// Time up six star.
	/// </summary>
	public class Timeup6Star : Image,IAssemblySprite {
		public Timeup6Star() {}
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
