/*
 * Turns finger gestures into viewport moves on the object GetContent returns. On tablet-like
 * screens it takes no events. Otherwise a downward flick shows the character list and an upward
 * flick shows the thumbnail list. Finger up re-enables both scroll views.
 */
using UnityEngine;
using UniRx;
using System.Collections;
using System.Collections.Generic;

using ZennoVik;

namespace Assemblies.Movie.List {
	public class FlickReceiver : ZennoVik.Assemblies.Core.Rect {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				return true;
			});
		}

		public override System.Collections.IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

            if (Root.instance.isSimilarTablet) {
                this.eventReceivable = false;
            } else {
                this.OnFingerUpAsObservable().Subscribe(_ => {
                    // This undoes ThumbnailBlocker's finger-down disabling of the character scroll
                    // view.
                    this.GetContent().rpCharacterScrollViewEnabled.Value = true;
                    this.GetContent().rpThumbnailScrollViewEnabled.Value = true;
                });

                this.OnFingerFlickToBottomAsObservable().Subscribe(_ => {
                    this.GetContent().MoveViewportToCharacterList();
                });

                this.OnFingerFlickToTopAsObservable().Subscribe(_ => {
                    this.GetContent().MoveViewportToThumbnailList();
                });    
            }
		}
	}
}
