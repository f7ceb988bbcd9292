/*
 * Frame image for the New Arrival entry. Toggle swaps between the selected frame sprite and the
 * plain frame sprite by name.
 */
using UnityEngine;
using System.Collections;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.SearchMovie {
	public class MainCategoryNewArrivalBackground : ZennoVik.Assemblies.Core.Image, IAssemblySprite {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
		}

		/// <summary>
		/// Only the sprite name changes here; position and colour stay as they were prepared.
		/// </summary>
		public void Toggle(bool selection) {
			if (selection) {
				imageName = "frame_category_selected";
			} else {
				imageName = "frame_category";
			}
		}
	}
}
