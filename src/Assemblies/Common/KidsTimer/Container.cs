/*
 * The time-up screen's container. Awake publishes the instance, Prepare protects two resources
 * from release, and Perform builds a Background with a TimeupWindow inside it.
 */
using ZennoVik.Libraries;
using System.Collections;

namespace Assemblies.Common.KidsTimer {
	/// <summary>
	/// Container.
	/// </summary>
	public class Container : ZennoVik.Assemblies.Core.Container {
		private static Container _instance;
		public static Container instance {
			get {
				return _instance;
			}
		}

		public override void Awake () {
			// Each new instance replaces the static reference that Manager relies on when it shows
			// and looks up this container.
			_instance = this;
		}

		public override void Prepare() {
			// BG解放を無効とします.
			ResourceLoader.instance.SetSpriteSheetRemoveProtectionByName("Common/KidsTimer/Parts01", true);
			ResourceLoader.instance.SetRawImageRemoveProtectionByName("Common/blank", true);

			base.Prepare();
			onPrepareDelegateList.Add(()=>{
				return true;
			});
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
			// TimeupWindow is instantiated on the Background rather than on the container, so it
			// becomes the Background's child.
			Instantiate<Background>().Instantiate<TimeupWindow>();
		}
	}
}
