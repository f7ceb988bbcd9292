/*
 * A sprite that, after the base Perform, attaches a SpriteAnimation component set up with
 * timeup_anime, 4 and two true flags.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using System.Collections;

namespace Assemblies.Common.KidsTimer {
	/// <summary>
	/// Time up animation.
	/// </summary>
	public class TimeupAnime : Image,IAssemblySprite {
		public TimeupAnime() {}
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


			SpriteAnimation.AddComponentTo(this,"timeup_anime",4,true,true);
		}
	}
}
