/*
 * Play button of a result row. It switches to the watched sprite when the parent Result's movie is
 * already recorded as watched at preparation, or when Result starts playing that movie.
 */
using UnityEngine;
using System.Collections;

using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Libraries;

namespace Assemblies.Main.SearchMovie {
	public class ResultButtonPlay : ZennoVik.Assemblies.Core.Image, IAssemblySprite {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				if (DAO.Prefs.GameDataMovie.WatchedMovie(GetComponentInParent<Result>().model.ID)) {
					ChangeWatchedButton();
				}

				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
		}

		// public for proccess on Result >> PlayFullScreenMovie().
		public void ChangeWatchedButton() {
			imageName = "button_watched";
		}
	}
}
