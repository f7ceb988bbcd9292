/*
 * Horizontally scrolling grid of movie thumbnails, filled in batches. Prepare's delegate returns
 * false until the Container's movie list has loaded. Perform makes this rect the content of the
 * enclosing ScrollRect and appends the first batch. If entries remain, it watches the scroll
 * position and appends another batch near the right edge. AppendThumbnailList widens the rect for
 * each batch and, once every entry is shown, sets the final width and ends the subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Movie.Character
{
    public class ThumbnailList: ZennoVik.Assemblies.Core.Rect
    {
        private List<Movie.Common.Thumbnail> _thumbnailList = new List<Movie.Common.Thumbnail>();
        /// <summary>
        /// Scroll subscription that drives later batches; it stays null when the first batch
        /// already covers the whole list.
        /// </summary>
        private System.IDisposable _appendLoadSubscriver;

        private static int DEFAULT_APPEND_AMOUNT
        {
            get
            {
                // Batch size is 30 on tablet-like screens with 3 rows and 20 otherwise with 2
                // rows, so each full batch fills 10 columns.
                return Root.instance.isSimilarTablet ? 30 : 20;
            }
            set
            {
            }
        }

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
                    if (!Container.instance.modelList.isLoadCompleted)
                    {
                        return false;
                    }

                    return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            var scrollRect = gameObject.GetComponentInParent<ScrollRect>();
            scrollRect.content = rect;
            scrollRect.horizontalNormalizedPosition = 0;

            AppendThumbnailList();
            if (_thumbnailList.Count < Container.instance.modelList.informationList.Count)
            {
                // Adds 390 of trailing width while more batches remain; the trigger below fires
                // once the view is within 310 of the right edge.
                size = new Vector2(size.x + 390, size.y);

                // Turns the normalized position into an offset along the width. Near the edge, at
                // most one trigger per second passes, and 0.5 s later scrolling is stopped and the
                // next batch is appended.
                _appendLoadSubscriver = scrollRect.
                    ObserveEveryValueChanged(x => x.horizontalNormalizedPosition).
                    Select(x => x * size.x).
                    Where(x => x >= (size.x - 310)).
                    ThrottleFirst(TimeSpan.FromSeconds(1)).
                    Delay(TimeSpan.FromSeconds(0.5f)).
                    Subscribe(
                        _ =>
                        {
                            scrollRect.StopMovement();
                            AppendThumbnailList();
                        }
                    );
            }
        }

        public void AppendThumbnailList()
        {
            var begin = _thumbnailList.Count;

            // Adds 620 of width per new column: on a phone with 45 entries left, min(45, 20) = 20,
            // 20 / 2 = 10 columns, so 6200 is added; the height is set to the screen height.
            size = new Vector2(
                size.x + (Mathf.Ceil(Mathf.Min((float)(Container.instance.modelList.informationList.Count - _thumbnailList.Count), DEFAULT_APPEND_AMOUNT) / (Root.instance.isSimilarTablet ? 3 : 2)) * 620),
                Root.instance.screenDimension.y
            );

            for (var index = begin; index < (begin + DEFAULT_APPEND_AMOUNT); index++)
            {
                if (index >= Container.instance.modelList.informationList.Count)
                {
                    break;
                }

                _thumbnailList.Add
                (
                    this.
                        Instantiate<Movie.Common.Thumbnail>(
                            x =>
                            {
                                var info = Container.instance.modelList.informationList[index];
                                x.anchor = Anchor.MiddleLeft;
                                x.index = index;
                                var isTrialWatchable = true;
                                if (!DAO.Prefs.Purchasing.IsPurchased())
                                {
                                    // Without a purchase, a movie is trial-watchable only if its
                                    // title is in Root.instance.trialWatchableList; with a
                                    // purchase every movie is.
                                    if (-1 == Array.IndexOf<string>(Root.instance.trialWatchableList, info.title))
                                    {
                                        isTrialWatchable = false;
                                    }
                                }
                                x.model = new Models.Movie.Thumbnail { ID = info.ID, newly = info.newly, isTrialWatchable = isTrialWatchable };
                                x.referrer = Models.Common.Analytics.Referrer.MovieCharacter;
                                if (Root.instance.isSimilarTablet)
                                {
                                    // Tablet layout puts 3 rows 412 apart around 0 and columns 620
                                    // apart from x = 360; index 4 is column 1 and row 1, giving
                                    // (980, 0).
                                    x.position = new Vector2(((x.index / 3) * 620) + 360, (((x.index % 3) - 1) * 412) * -1);
                                }
                                else
                                {
                                    // Phone layout uses rows at y = 206 and -206; index 3 is
                                    // column 1 in the odd row, giving (980, -206).
                                    x.position = new Vector2(((x.index / 2) * 620) + 360, 206 * ((x.index % 2) == 0 ? 1 : -1));
                                }
                            }
                        )
                );
            }

            if (_thumbnailList.Count >= Container.instance.modelList.informationList.Count)
            {
                // The final trailing margin is 80 in both branches: the 390 added in Perform minus
                // 310 when more than one batch was needed, or 80 added directly when one batch
                // held everything.
                if (_thumbnailList.Count > DEFAULT_APPEND_AMOUNT)
                {
                    size = new Vector2(size.x - 310, size.y);
                }
                else
                {
                    size = new Vector2(size.x + 80, size.y);
                }

                if (_appendLoadSubscriver != null)
                {
                    _appendLoadSubscriver.Dispose();
                }
            }
        }

        private IEnumerator GenerateThumbnailList()
        {
            var index = 0;
            foreach (var information in Container.instance.modelList.informationList)
            {
                _thumbnailList.Add(
                    this.
                        Instantiate<Movie.Common.Thumbnail>(
                            x =>
                            {
                                x.anchor = Anchor.MiddleLeft;
                                x.index = index;
                                x.model = new Models.Movie.Thumbnail { ID = information.ID, newly = information.newly };
                                if (Root.instance.isSimilarTablet)
                                {
                                    x.position = new Vector2(((x.index / 3) * 620) + 360, (((x.index % 3) - 1) * 412) * -1);
                                }
                                else
                                {
                                    x.position = new Vector2(((x.index / 2) * 620) + 360, 206 * ((x.index % 2) == 0 ? 1 : -1));
                                }
                            }
                        )
                );

                index++;
                yield return 0;
            }

            size = new Vector2((int)Mathf.Ceil((float)_thumbnailList.Count / (Root.instance.isSimilarTablet ? 3 : 2)) * 620 + 80, Root.instance.screenDimension.y);
        }
    }
}
