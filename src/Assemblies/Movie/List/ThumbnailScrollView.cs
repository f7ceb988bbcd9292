/*
 * A screen-wide horizontal scroll area for the thumbnail list, built on an elastic ScrollRect. On
 * tablet-like screens it always scrolls and takes events. Otherwise its ScrollRect follows the
 * thumbnail scroll flag, and it takes events only while the thumbnail list is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UniRx;
using ZennoVik;

namespace Assemblies.Movie.List {
	public class ThumbnailScrollView : ZennoVik.Assemblies.Core.Rect {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				// Width matches the screen; height keeps its current value.
				size = new Vector2(Root.instance.screenDimension.x, size.y);

				gameObject.AddComponent<ScrollRect>(x => {
					x.movementType = ScrollRect.MovementType.Elastic;
					x.horizontal = true;
                    x.vertical = false;
				});

				return true;
			});
		}

		public override System.Collections.IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

            // The viewport creates the list and registers itself with this ScrollRect.
            Instantiate<ThumbnailViewport>();

            if (Root.instance.isSimilarTablet) {
                gameObject.GetComponent<ScrollRect>().enabled = true;
                this.eventReceivable = true;
            } else {
                this.GetContent().rpThumbnailScrollViewEnabled.Subscribe(x =>
                    gameObject.GetComponent<ScrollRect>().enabled = x
                );

                this.GetContent().OnThumbnailListEnabled().Subscribe(ActivateEventReceivable);

                this.GetContent().OnCharacterListEnabled().Subscribe(DeactivateEventReceivable);
            }
		}
	}
}
