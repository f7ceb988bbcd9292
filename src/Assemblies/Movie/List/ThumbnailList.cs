/*
 * Lays out movie thumbnails in two rows, 620 units per column, adding up to 20 at a time from the
 * loaded movie information list. While entries remain, the list keeps a 310-wide trailing area.
 * Scrolling into that area appends the next batch. The first batch also fills the trial-watchable
 * titles when nothing has been purchased.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using System.Collections;
using System.Collections.Generic;


namespace Assemblies.Movie.List {
	public class ThumbnailList : ZennoVik.Assemblies.Core.Rect {
        private const int DEFAULT_APPEND_AMOUNT = 20;
        private List<global::Assemblies.Movie.Common.Thumbnail> _thumbnailList = new List<global::Assemblies.Movie.Common.Thumbnail>();
        private IDisposable _appendLoadSubscriver;

		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				// Waits until the movie information list has finished loading.
				return Container.instance.modelList.isLoadCompleted;
			});
		}

		public override System.Collections.IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

            var scrollRect = gameObject.GetComponentInParent<ScrollRect>();

            // This list becomes the scroll content, and scrolling restarts at the left edge.
            scrollRect.content = rect;
            scrollRect.horizontalNormalizedPosition = 0;

            AppendThumbnailList(true);

            // While entries remain, a 310-wide trailing area is added to scroll into.
            if (_thumbnailList.Count < Container.instance.modelList.informationList.Count) {
                size = new Vector2(size.x + 310, size.y);

                // The scroll position is turned into units along the width. Once it reaches the
                // last 310 units, an append fires. ThrottleFirst allows one append per second, and
                // the 0.5 s delay comes before movement stops.
                _appendLoadSubscriver = scrollRect.ObserveEveryValueChanged(x => x.horizontalNormalizedPosition).Select(x => x * size.x)
                    .Where(x => x >= size.x -  310)
                    .ThrottleFirst(System.TimeSpan.FromSeconds(1))
                    .Delay(System.TimeSpan.FromSeconds(0.5))
                    .Subscribe(_ => {
                        scrollRect.StopMovement();
                        AppendThumbnailList(false);
                    });
            }
		}

        public void AppendThumbnailList(bool isFirst) {
            var previousCount = _thumbnailList.Count;

            // The width grows by 620 per column of the coming batch, and the height is fixed at
            // 812. With 25 left, min(25, 20) = 20 gives 10 columns, adding 6200. With 5 left,
            // ceil(2.5) = 3, adding 1860.
            size = new Vector2(size.x + Mathf.Ceil(Mathf.Min(Container.instance.modelList.informationList.Count - _thumbnailList.Count, DEFAULT_APPEND_AMOUNT) / 2f) * 620, 812);

            var cnt = 0;

            for (var i = previousCount; i < previousCount + DEFAULT_APPEND_AMOUNT; ++i) {
                if (i >= Container.instance.modelList.informationList.Count)
                    break;

                _thumbnailList.Add(Instantiate<global::Assemblies.Movie.Common.Thumbnail>(x => {
                    var information = Container.instance.modelList.informationList[i];
                    // Only on the first batch and without a purchase are the first
                    // MAX_TRIAL_WATCHABLE titles recorded.
                    if (isFirst && !DAO.Prefs.Purchasing.IsPurchased() && cnt < Root.MAX_TRIAL_WATCHABLE)
                        Root.instance.trialWatchableList[cnt++] = information.title;

                    x.anchor = ZennoVik.Assemblies.Core.Rect.Anchor.MiddleLeft;
                    x.index = i;

                    // After a purchase every thumbnail is watchable; otherwise only titles in the
                    // trial list are.
                    var isTrialWatchable = true;
                    if (!DAO.Prefs.Purchasing.IsPurchased() && Array.IndexOf(Root.instance.trialWatchableList, information.title) == -1)
                        isTrialWatchable = false;

                    x.model = new Models.Movie.Thumbnail() {
                        ID = information.ID,
                        newly = information.newly,
                        isTrialWatchable = isTrialWatchable 
                    };

                    x.referrer = Models.Common.Analytics.Referrer.MovieList;

                    // Even indexes go in the top row and odd ones in the bottom row. Index 5 lands
                    // in column 2, at x = 1550 and y = -206.
                    x.position = new Vector2(x.index / 2 * 620 + 310, 206 * (x.index % 2 == 0 ? 1 : -1));
                }));
            }

            // Once everything is loaded, the trailing area that Perform added for later appends is
            // taken away (a first load that holds everything never had it) and the append
            // subscription is stopped.
            if (_thumbnailList.Count >= Container.instance.modelList.informationList.Count) {
                if (!isFirst)
                    size = new Vector2(size.x - 310, size.y);
                if (_appendLoadSubscriver != null)
                    _appendLoadSubscriver.Dispose();
            }
        }
	}
}
