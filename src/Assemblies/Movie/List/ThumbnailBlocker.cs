/*
 * Covers the peeking thumbnail area while the character list is shown. On non-tablet screens, a
 * touch there stops the character list scrolling, and a tap brings the thumbnail list up.
 */
using UnityEngine;
using UniRx;
using System.Collections;
using System.Collections.Generic;

using ZennoVik;

namespace Assemblies.Movie.List {
	public class ThumbnailBlocker : ZennoVik.Assemblies.Core.Rect {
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
                this.OnFingerDownAsObservable().Subscribe(_ => {
                    this.GetContent().characterScrollViewEnabled = false;
                });
    
                this.OnSingleTapAsObservable().Subscribe(_ => {
                    this.GetContent().MoveViewportToThumbnailList();
                });
    
                // The blocker takes events only while the character list is shown. Because the
                // viewport type is replayed on subscribe, the blocker is active from the start.
                this.GetContent().OnCharacterListEnabled().Where(_ => !Root.instance.isSimilarTablet).Subscribe(ActivateEventReceivable);
    
                this.GetContent().OnThumbnailListEnabled().Where(_ => !Root.instance.isSimilarTablet).Subscribe(DeactivateEventReceivable);    
            }
		}
	}
}
