/*
 * The time-up panel placed inside the Container's Background. After the base Perform it creates
 * two word sprites, the six-star sprite, the animation and a button that quits the application on
 * press.
 */
using ZennoVik.Assemblies.Core;
using System.Collections;

namespace Assemblies.Common.KidsTimer {
	/// <summary>
	/// Time up window.
	/// </summary>
	public class TimeupWindow : Image,IAssemblySprite {
		public TimeupWindow() {}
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

			Instantiate<TimeupWord>();
			Instantiate<TimeupWord2>();
			Instantiate<Timeup6Star>();
			Instantiate<TimeupAnime>();
			Instantiate<ButtonAppClose>();
		}
	}
}
