/*
 * One entry in a horizontally sliding carousel of movie previews. Its slot is an integer
 * relativePosition held in a reactive property, where 0 is the center. Each move-begin event from
 * the enclosing ItemList shifts that slot by one, and every change slides the entry to
 * relativePosition × MOVE_AMOUNT. Transitions into or out of slot 0 run OuterToCenter or
 * CenterToOuter, which scale the entry, switch its input on or off, and create or destroy the
 * looping preview movie. A tap pauses the preview and, through the purchasing dispatch, can play
 * the full movie full-screen while recording watched state and play time. relativePosition must be
 * assigned before Prepare's step can succeed and before Perform runs.
 */
using UniRx;
using ZennoVik;

namespace Assemblies.Movie.Preview {
  public class Item : ZennoVik.Assemblies.Core.Rect {
    /// <summary>
    /// Public so ItemList can time its move-end event to match the slide tween.
    /// </summary>
    public const float MOVE_DURATION = 0.5f;
    /// <summary>
    /// Horizontal distance per slot; slot 2 sits at x = 3410 and slot -1 at x = -1705.
    /// </summary>
    const float MOVE_AMOUNT = 1705f;

    Models.Movie.Preview _model = null;
    /// <summary>
    /// Created by the first relativePosition assignment; the getter and Perform dereference it, so
    /// that setter must run first.
    /// </summary>
    UniRx.ReactiveProperty<int> _rpRelativePosition = null;
    /// <summary>
    /// Created by the first isCentered assignment, which Prepare's step makes.
    /// </summary>
    UniRx.ReactiveProperty<bool> _rpIsCentered = null;

    /// <summary>
    /// Created by OuterToCenter when the entry settles at the center, and destroyed by
    /// CenterToOuter once the movie signals it can be.
    /// </summary>
    ItemMovie _itemMovie = null;
    ItemMovieBackground _itemMovieBackground = null;
    ItemInformation _itemInformation = null;
    /// <summary>
    /// The most recently shown mark; PlayFullScreenMovie destroys it when a new mark gives way to
    /// the watched one.
    /// </summary>
    ItemMark mark = null;

    public Models.Movie.Preview model {
      get {
        return this._model;
      }
      set {
        if (this._model != value) {
          this._model = value;
        }
      }
    }

    public int relativePosition {
      get {
        return this._rpRelativePosition.Value;
      }
      // Lazily creates the reactive property on first use, then writes only when the value
      // differs, so subscribers never see a repeated value.
      set {
        if (this._rpRelativePosition == null) {
          this._rpRelativePosition = new UniRx.ReactiveProperty<int>(value);
        }
        if (this._rpRelativePosition.Value != value) {
          this._rpRelativePosition.Value = value;
        }
      }
    }

    public bool isCentered {
      get {
        return this._rpIsCentered.Value;
      }
      set {
        if (this._rpIsCentered == null) {
          this._rpIsCentered = new UniRx.ReactiveProperty<bool>(value);
        }
        if (this._rpIsCentered.Value != value) {
          this._rpIsCentered.Value = value;
        }
      }
    }

    /// <summary>
    /// The step returns false until relativePosition has been set; it then places the entry at its
    /// slot directly, with no tween, and adds the rounded mask.
    /// </summary>
    public override void Prepare() {
      base.Prepare();
      this.onPrepareDelegateList.Add(() => {
        if (this._rpRelativePosition == null) {
          return false;
        }
        this.isCentered = this.relativePosition == 0;
        this.position = new UnityEngine.Vector2(this.CalculatePositionX(this.relativePosition), 0);
        ZennoVik.Behaviours.Base<ZennoVik.Behaviours.MaskedRect>.AddComponentTo(this, (ZennoVik.Behaviours.MaskedRect x) => {
          x.maskType = ZennoVik.Behaviours.MaskedRect.MaskType.Rounded20;
        }); return true;
      });
    }

    public override System.Collections.IEnumerator Perform() {
      yield return StartCoroutine(base.Perform());

      // A move along an axis with sign s shifts every entry by -s, so all slots slide the opposite
      // way; AddTo ties the subscription to this object.
      UniRx.Observable.Select(this.gameObject.GetComponentInParent<Assemblies.Movie.Preview.ItemList>().OnMoveBeginAsObservable(), (x) => System.Math.Sign((int)x) * -1)
                      .Subscribe((x) => {
                        this.relativePosition += x;
                      })
                      .AddTo(this);

      // Share lets both transition filters use one Pairwise subscription; Pairwise needs two
      // values, so the starting slot alone triggers no transition.
      System.IObservable<UniRx.Pair<int>> onChangeRelativePosition = this._rpRelativePosition.Pairwise()
                                                                                            .Share()
                                                                                            .TakeUntilDestroy(this);

      // Slot 1 → 0 grows the entry and starts its preview; a move between outer slots such as 2 →
      // 1 triggers neither filter.
      onChangeRelativePosition.Where((x) => x.Current == 0 && x.Previous != 0)
                              .Subscribe((_) => {
                                this.OuterToCenter();
                              });

      onChangeRelativePosition.Where((x) => x.Current != 0 && x.Previous == 0)
                              .Subscribe((_) => {
                                this.CenterToOuter();
                              });

      // ReactiveProperty replays its current value on subscribe, so the first MoveToX targets the
      // position Prepare already set; later changes tween over MOVE_DURATION.
      this._rpRelativePosition.Subscribe((x) => {
        this.MoveToX(this.CalculatePositionX(x),
                     Item.MOVE_DURATION,
                     ZennoVik.Tweens.EaseType.easeOutSine,
                     ZennoVik.Tweens.LoopType.none);
      });

      // The preview is paused first; the dispatch then runs one of three callbacks: play at once,
      // offer a trial ticket, or show the purchase dialog.
      this.OnSingleTapAsObservable()
          .Subscribe((_) => {
            this._itemMovie.Pause();

            Models.Common.Purchasing.DispatchByStatus(() => {
              // Input stays frozen from here until playback finishes or ticket consumption fails.
              Root.instance.rectRaycaster.FreezeEventReceivable();
              this.PlayFullScreenMovie();
            }, () => {

              // Confirming consumes a ticket before playing; declining resumes the paused preview.
              Assemblies.Common.Utilities.UI.ShowRemainTrialDialog(Assemblies.Main.RemainTrialDialog.Contents.Movie, () => {
                Root.instance.rectRaycaster.FreezeEventReceivable();

                Models.Common.Purchasing.ConsumeTicketAsObservable()
                                        .Subscribe(
                                          (__) => {
                                            this.PlayFullScreenMovie();
                                          },
                                          (e) => {
                                            Root.instance.rectRaycaster.MeltEventReceivable();
                                          });
              }, () => {
                this._itemMovie.Resume();
              }, Models.Common.Analytics.Referrer.MoviePreview);

            }, () => {
              Assemblies.Common.Utilities.UI.ShowPurchaseDialog(referrer: Models.Common.Analytics.Referrer.MoviePreview);
            });
          });

      // The reference is kept so PlayFullScreenMovie can recolor this panel.
      this._itemInformation = this.Instantiate<ItemInformation>();
      this.Instantiate<ItemPoster>();

      // Watched takes priority over new, so this creates at most one mark.
      if (DAO.Prefs.GameDataMovie.WatchedMovie(this.model.ID)) {
        this.ShowMark(Assemblies.Movie.Preview.ItemMark.Type.Watched);
      } else if (this.model.newly) {
        this.ShowMark(Assemblies.Movie.Preview.ItemMark.Type.Newly);
      }
    }

    /// <summary>
    /// Updates watched state and marks first, then subscribes to the player's start and finish
    /// events, and only then starts playback.
    /// </summary>
    void PlayFullScreenMovie() {
      var startTime = System.DateTime.Now;

      // Only a first viewing recolors the panel and swaps marks; for a new movie the new-arrival
      // flag is cleared and the new mark destroyed before the watched mark appears.
      if (!DAO.Prefs.GameDataMovie.WatchedMovie(this.model.ID)) {
        this._itemInformation.ChangeWatchedColor();

        if (this.model.newly) {
          DAO.Prefs.GameDataMovie.SetNewArrival(false);
          Destroy(this.mark.gameObject);
        }

        this.ShowMark(Assemblies.Movie.Preview.ItemMark.Type.Watched);
      }

      DAO.Prefs.GameDataMovie.SetWatchedMovieId(this.model.ID);

      ZennoVik.Libraries.SingletonMonoBehaviour<ZennoVik.Libraries.MoviePlayer>.instance.OnMoviePlayStartAsObservable()
                                                                              .Subscribe((__) => {
                                                                                Models.Common.Analytics.Send("Play.Movie", Models.Common.Analytics.Referrer.MoviePreview, this.model.ID);
                                                                                // Resetting here measures from actual playback start
                                                                                // rather than from the tap.
                                                                                startTime = System.DateTime.Now;
                                                                                Root.instance.moviePlaying = true;
                                                                              });

      ZennoVik.Libraries.SingletonMonoBehaviour<ZennoVik.Libraries.MoviePlayer>.instance.OnMoviePlayFinishAsObservable()
                                                                                              .Subscribe((__) => {
                                                                                                // Whole elapsed seconds, e.g. 95.7 s becomes 95, are
                                                                                                // forwarded to the kids timer.
                                                                                                var duration = (int)(System.DateTime.Now - startTime).TotalSeconds;
                                                                                                Assemblies.Common.KidsTimer.Manager.instance.ForwardTimer(duration);

                                                                                                DAO.Prefs.GameDataMovie.SetLastPlayedTime();

                                                                                                Root.instance.rectRaycaster.MeltEventReceivable();

                                                                                                Root.instance.moviePlaying = false;

                                                                                                // After playback, purchased users get the review
                                                                                                // prompt and all others the purchase dialog.
                                                                                                if (DAO.Prefs.Purchasing.IsPurchased()) {
                                                                                                  ZennoVik.Utilities.UI.Review.Show(
                                                                                                    backgroundColor: UnityEngine.Color.white
                                                                                                  );
                                                                                                } else {
                                                                                                  Assemblies.Common.Utilities.UI.ShowPurchaseDialog(referrer: Models.Common.Analytics.Referrer.MoviePreview);
                                                                                                }
                                                                                              });

      // iPhone gets minimal player controls and other platforms full controls; the movie is fitted
      // with AspectFit on black.
      ZennoVik.Libraries.SingletonMonoBehaviour<ZennoVik.Libraries.MoviePlayer>.instance.PlayFullScreenMovie(this.model.CreateMovieURL(),
                                                                                           UnityEngine.Color.black,
                                                                                                             UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer
                                                                                                               ? UnityEngine.FullScreenMovieControlMode.Minimal
                                                                                                               : UnityEngine.FullScreenMovieControlMode.Full,
                                                                                                             UnityEngine.FullScreenMovieScalingMode.AspectFit);
    }

    /// <summary>
    /// Each call instantiates a new mark and stores it in mark; the type is assigned after
    /// Instantiate returns, and ItemMark's Prepare step waits for it.
    /// </summary>
    void ShowMark(ItemMark.Type type) {
      this.mark = this.Instantiate<ItemMark>();
      this.mark.type = type;
    }

    public void OuterToCenter() {
      this.isCentered = true;

      // Whichever transition is still running is stopped, so only one scale sequence runs at a
      // time.
      if (this.sequence.IsRunning("OuterToCenter")) {
        this.sequence.Load("OuterToCenter").StopImmediately();
      }

      if (this.sequence.IsRunning("CenterToOuter")) {
        this.sequence.Load("CenterToOuter").StopImmediately();
      }

      // Scales to full size over 0.5 s, waits another 0.5 s, and then rechecks isCentered before
      // enabling input and creating the preview.
      this.sequence.InitOrLoad("OuterToCenter")
                   .ScaleToWithWait(this, 1, 1, 0.5f, ZennoVik.Tweens.EaseType.easeInExpo)
                   .Wait(0.5f)
                   .Add(() => {
                     if (!this.isCentered) {// 中央から素早くスワイプされた時にはリセットする
                       return;
                     }

                     this.ActivateEventReceivable();

                     // Raised by one here and lowered by one in CenterToOuter.
                     this.sortingOrder += 1;
                     // The movie and its background are created only once per stay at the center;
                     // the background stays invisible until the first frame is ready.
                     if (null == this._itemMovie) {
                       this._itemMovieBackground = this.Instantiate<ItemMovieBackground>();
                       this._itemMovie = this.Instantiate<ItemMovie>((x) => {
                         x.OnMovieFirstFrameReadyAsObservable()
                          .Subscribe((_) => {
                            this._itemMovieBackground.alpha = 1;//FirstFrameを再生してから表示しないとちらつきがでるのでそれの対策
                          });
                       });
                     }
                   })
                   .Run();
    }

    public void CenterToOuter() {
      this.isCentered = false;

      if (this.sequence.IsRunning("OuterToCenter")) {
        this.sequence.Load("OuterToCenter").StopImmediately();
      }

      if (this.sequence.IsRunning("CenterToOuter")) {
        this.sequence.Load("CenterToOuter").StopImmediately();
      }

      // Input is disabled and sortingOrder lowered first, then the entry shrinks to 0.85 over 0.5
      // s.
      this.sequence.InitOrLoad("CenterToOuter")
                   .Add(() => {
                     this.DeactivateEventReceivable();

                     this.sortingOrder -= 1;
                     if (null != this._itemMovie) {
                       // Destruction waits for the movie's can-destroy signal instead of happening
                       // at once.
                       this._itemMovie.OnCanDestroyAsObservable()
                                      .Subscribe((__) => {
                                        Destroy(this._itemMovie.gameObject);
                                        Destroy(this._itemMovieBackground.gameObject);
                                      });
                     }
                   })
                   .ScaleToWithWait(this, 0.85f, 0.85f, 0.5f, ZennoVik.Tweens.EaseType.easeOutExpo)
                   .Run();
    }

    /// <summary>
    /// ReactiveProperty replays its value, so a subscriber gets an event at once if the entry is
    /// already centered, then one each time it becomes centered.
    /// </summary>
    public System.IObservable<UniRx.Unit> OnOuterToCenter() {
      return this._rpIsCentered.Where((x) => x)
                               .Select((_) => UniRx.Unit.Default);
    }

    /// <summary>
    /// Likewise fires at once for an entry that is not centered when subscribed.
    /// </summary>
    public System.IObservable<UniRx.Unit> OnCenterToOuter() {
      return this._rpIsCentered.Where((x) => !x)
                               .Select((_) => UniRx.Unit.Default);
    }

    float CalculatePositionX(int relativePosition) {
      return Item.MOVE_AMOUNT * relativePosition;
    }
  }
}
