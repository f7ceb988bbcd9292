/*
 * Defines the home button and the movie thumbnail tile, both of which set up their input only
 * after the base Perform finishes. A Thumbnail needs its index and model set before preparation
 * succeeds. Its Perform then builds the frame, an optional lock, the image, the mask and a status
 * mark. A tap goes through the purchase status to play the movie, offer a trial or show the
 * purchase dialog. Playing updates the watched state, the mark and the frame colour, and the
 * raycaster stays frozen until playback finishes.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

using ZennoVik;
using ZennoVik.Libraries;
using DAO.Prefs;
using Models.Common;

namespace Assemblies.Movie.Common
{
	public class ButtonHome : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
		public ButtonHome()
		{
		}



		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(() =>
			{



				return true;
			});
		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
        }

        /// <summary>
        /// Turns off this button's event receiving and freezes the nearest enclosing Container
        /// before the sequence starts. The sequence plays a sound, snaps the scale to 0.8 and
        /// tweens back to 1.0 with elastic easing over a duration of 1.0, then runs the last step.
        /// </summary>
        private void OnPointerDown(PointerEventData eventData)
        {
            DeactivateEventReceivable();
            gameObject.GetComponentInParent<ZennoVik.Assemblies.Core.Container>().FreezeEventReceivable();

            sequence.InitOrLoad("SingleTapHomeButton")
            .PlaySE("Common/SE_Select_02")
            .Add(() =>
            {
                scale = new Vector3(0.8f, 0.8f, 1.0f);
            })
            .ScaleToWithWait(this, new Vector3(1.0f, 1.0f, 1.0f), 1.0f, ZennoVik.Tweens.EaseType.easeOutElastic, ZennoVik.Tweens.LoopType.none)
            .Add(() =>
            {
                // The tower model is set to the main floor in tower launch mode, with the movie
                // floor as launch floor, before the download container is shown.
                Models.Main.Tower.instance.selectFloorName = "Main";
                Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
                Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.Movie;
                ZennoVik.Assemblies.Core.Root.currentRoot.ShowContainer<Assemblies.Common.Download.Container>();
            })
            .Run();
        }
    }

    public class Thumbnail : ZennoVik.Assemblies.Core.Rect
    {
        /// <summary>
        /// -1 marks an unset index; Prepare reports false while it stays -1.
        /// </summary>
        private int _index = -1;
        private Models.Movie.Thumbnail _model;
        private Models.Common.Analytics.Referrer? _referrer;
        private ThumbnailFrame frame;
        /// <summary>
        /// Holds the most recently shown mark; PlayFullScreenMovie destroys it when a newly mark
        /// gives way to a watched mark.
        /// </summary>
        private ThumbnailMark mark;

        public Thumbnail()
        {
        }

        // コンテンツのインデックスを取得または設定します
        public int index
        {
            get { return _index; }
            set
            {
                if (_index != value)
                {
                    _index = value;
                }
            }
        }

        // モデルを取得または設定します
        public Models.Movie.Thumbnail model
        {
            get { return _model; }
            set
            {
                if (this._model != value)
                {
                    this._model = value;
                }
            }
        }

        // リファラを取得または設定します
        public Models.Common.Analytics.Referrer? referrer
        {
            get { return _referrer; }
            set
            {
                if (_referrer != value)
                {
                    _referrer = value;
                }
            }
        }

        #region Override Functions

        public override void Prepare()
        {
            base.Prepare();

            // Preparation reports false until both index and model are assigned; Perform and the
            // child pieces read the model directly.
            onPrepareDelegateList.Add(() =>
            {
                if (index == -1)
                {
                    return false;
                }

                if (model == null)
                {
                    return false;
                }

                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            frame = Instantiate<ThumbnailFrame>();

            // A lock overlay is added only for movies that are not trial-watchable.
            if (!model.isTrialWatchable)
            {
                Instantiate<ThumbnailFrameLock>();
            }

            Instantiate<ThumbnailImage>();
            Instantiate<ThumbnailMask>();

            // Watched takes precedence over newly, so a movie that is both shows only the watched
            // mark. A movie that is neither gets no mark, and mark stays null.
            if (GameDataMovie.WatchedMovie(model.ID))
            {
                ShowMark(ThumbnailMark.Type.Watched);
            }
            else if (model.newly)
            {
                ShowMark(ThumbnailMark.Type.Newly);
            }

            this.OnSingleTapAsObservable(true).Subscribe(_ =>
            {
                // DispatchByStatus receives three callbacks and a null; which purchase status
                // selects each is decided inside it. The first freezes the raycaster and plays at
                // once.
                Models.Common.Purchasing.DispatchByStatus(() =>
                {
                    Root.instance.rectRaycaster.FreezeEventReceivable();
                    PlayFullScreenMovie();
                },
                 () =>
                {
                    // Trial-watchable movies get the remaining-trial dialog. Its confirm action
                    // freezes input and consumes a ticket, then plays on success or melts input
                    // again on error so the screen is not left frozen.
                    if (model.isTrialWatchable)
                    {
                        // The referrer is read into a local when the dialog is built and passed to
                        // the dialog.
                        var r = referrer;
                        Assemblies.Common.Utilities.UI.ShowRemainTrialDialog(Main.RemainTrialDialog.Contents.Movie, () =>
                        {
                            Root.instance.rectRaycaster.FreezeEventReceivable();
                            Models.Common.Purchasing.ConsumeTicketAsObservable().Subscribe(__ =>
                            {
                                PlayFullScreenMovie();
                            },
                            e =>
                            {
                                Root.instance.rectRaycaster.MeltEventReceivable();
                            });
                        },
                        null,
                        r);
                    }
                    else
                    {
                        var r = referrer;
                        Assemblies.Common.Utilities.UI.ShowPurchaseDialog(null, null, true, r);
                    }
                },
                () =>
                {
                    var r = referrer;
                    Assemblies.Common.Utilities.UI.ShowPurchaseDialog(null, null, true, r);
                },
                null);
            });
        }

        #endregion Override Functions

        private void ShowMark(ThumbnailMark.Type type)
        {
            mark = Instantiate<ThumbnailMark>();
            mark.type = type;
        }

        /// <summary>
        /// Called with the raycaster already frozen; the matching melt happens in the play-finish
        /// handler below.
        /// </summary>
        private void PlayFullScreenMovie()
        {
            // On a first viewing only, the frame is recoloured. If the newly mark is showing, the
            // new-arrival flag is cleared and that mark is destroyed before the watched mark
            // replaces it. Perform showed the newly mark in exactly this case, so mark is not null
            // here.
            if (!GameDataMovie.WatchedMovie(model.ID))
            {
                frame.ChangeWatchedColor();

                if (model.newly)
                {
                    GameDataMovie.SetNewArrival(false);
                    GameObject.Destroy(mark.gameObject);
                }

                ShowMark(ThumbnailMark.Type.Watched);
            }

            GameDataMovie.SetWatchedMovieId(model.ID);

            // Set when playback start is reported; the finish handler measures elapsed time from
            // it.
            var startTime = DateTime.MinValue;

            MoviePlayer.instance.OnMoviePlayStartAsObservable().Subscribe(__ =>
            {
                Models.Common.Analytics.Send("Play.Movie", referrer, model.ID);
                startTime = DateTime.Now;
                Root.instance.moviePlaying = true;
            });

            MoviePlayer.instance.OnMoviePlayFinishAsObservable().Subscribe(__ =>
            {
                // Elapsed time is truncated to whole seconds; for example, 150.7 seconds of
                // playback forwards the timer by 150.
                Assemblies.Common.KidsTimer.Manager.instance.ForwardTimer((int)(DateTime.Now - startTime).TotalSeconds);
                Root.instance.rectRaycaster.MeltEventReceivable();
                GameDataMovie.SetLastPlayedTime();
                Root.instance.moviePlaying = false;

                // After playback, purchased users get the review prompt and others get the
                // purchase dialog.
                if (DAO.Prefs.Purchasing.IsPurchased())
                {
                    ZennoVik.Utilities.UI.Review.Show(null, null, Color.white);
                }
                else
                {
                    var r = referrer;
                    Assemblies.Common.Utilities.UI.ShowPurchaseDialog(null, null, true, r);
                }
            });

            // Minimal controls are used on the iPhone player and full controls on other platforms,
            // with aspect-fit scaling on a black background.
            MoviePlayer.instance.PlayFullScreenMovie(model.CreateMovieURL(), Color.black, (Application.platform == RuntimePlatform.IPhonePlayer) ? FullScreenMovieControlMode.Minimal : FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
        }
    }
}
