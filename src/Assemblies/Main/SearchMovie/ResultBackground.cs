/*
 * Background of a result row, tinted by whether its movie has been watched. It is white once
 * watched and the ffcccc tint before that. Result calls ChangeWatchedColor when playback starts,
 * so the tint changes without a fresh preparation.
 */
using UnityEngine;
using System.Collections;

using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Utilities;

namespace Assemblies.Main.SearchMovie {
	public class ResultBackground : ZennoVik.Assemblies.Core.Image, IAssemblySprite {
		private int _index = -1;

		public int index {
			set {
				if (_index != value) {
					_index = value;
				}
			}

			get {
				return _index;
			}
		}

		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				// Result assigns the index right after creating this image. Until then the -1
				// value keeps this step from reading the parent's model.
				if (index == -1) {
					return false;
				}

				if (DAO.Prefs.GameDataMovie.WatchedMovie(GetComponentInParent<Result>().model.ID)) {
					ChangeWatchedColor();
				} else {
					ChangeNotWatchedColor();
				}

				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
		}

		private void ChangeNotWatchedColor() {
			color = ColorParser.RGB("ffcccc");
		}

		// public for proccess on Result >> PlayFullScreenMovie().
		public void ChangeWatchedColor() {
			color = Color.white;
		}
	}
}
