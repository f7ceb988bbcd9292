/*
 * One row of the movie search results. It places itself by row index, then builds its background,
 * play button and title; those children read the row's model back through GetComponentInParent. On
 * pointer down it plays a sound and checks the purchase status. Depending on that status it plays
 * the movie, offers a trial ticket, or shows the purchase dialog. Playing marks the movie as
 * watched and recolours the row at once. When playback finishes, it forwards the kids timer by the
 * seconds watched and restores UI input.
 */
using UnityEngine;
using System.Collections;

using UniRx;

using ZennoVik;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using Application = UnityEngine.Application;

namespace Assemblies.Main.SearchMovie {
	public class Result : ZennoVik.Assemblies.Core.Rect {
		public static readonly int AMOUNT = 10;
		private static readonly float OFFSET_Y = -8f;

		private ResultBackground background;
		private ResultButtonPlay buttonPlay;

		private int _index = -1;
		private Models.Movie.Preview _model;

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

		public Models.Movie.Preview model {
			set {
				if (_model != value) {
					_model = value;
				}
			}

			get {
				return _model;
			}
		}

		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				// Both the model and the index must be set before this step can place the row.
				if (model == null) {
					return false;
				}

				// Rows are 128 units tall and stack downward from -8, keeping x. Index 0 sits at y
				// = -8, and index 2 at -8 - 256 = -264.
				position = new Vector2(position.x, OFFSET_Y - 128f * index);

				return true;
			} );
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			background = Instantiate<ResultBackground>();
			// The background gets its index straight after creation; its prepare step waits while
			// the index is still -1.
			background.index = index;

			buttonPlay = Instantiate<ResultButtonPlay>();

			Instantiate<ResultName>();

			AddEventHandler(UnityEngine.EventSystems.EventTriggerType.PointerDown, OnPointerDown);
		}

		private void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) {
			// Input on this row stays off for the whole sequence: 0.25 s before dispatch plus 1 s
			// after it. This keeps repeated taps from starting a second dispatch.
			eventReceivable = false;

			sequence.InitOrLoad("PointerDownResult")
			.PlaySE("Common/SE_Select_01")
			.Wait(0.25f)
			.Add(() => {
				System.Action showMovie = () => {
					// Freezing the shared raycaster blocks UI input while the movie plays. It is
					// melted when playback finishes.
					Root.instance.rectRaycaster.FreezeEventReceivable();

					PlayFullScreenMovie();
				};

				System.Action showPurchaseDialog = () => {
					Assemblies.Common.Utilities.UI.ShowRemainTrialDialog(Assemblies.Main.RemainTrialDialog.Contents.Movie, () => {
							Root.instance.rectRaycaster.FreezeEventReceivable();

							// The movie plays only after a ticket is consumed. If consuming fails,
							// input is melted again so the screen does not stay frozen.
							Models.Common.Purchasing.ConsumeTicketAsObservable().Subscribe((_) => {
								PlayFullScreenMovie();
							}, (e) => {
								Root.instance.rectRaycaster.MeltEventReceivable();
							});
						}, null, Models.Common.Analytics.Referrer.SearchMovie);
				};

				System.Action unExpected = () => {
					Assemblies.Common.Utilities.UI.ShowPurchaseDialog(null, null, true, Models.Common.Analytics.Referrer.SearchMovie);
				};

				// DispatchByStatus chooses one of the three actions above based on the purchase
				// state.
				Models.Common.Purchasing.DispatchByStatus(showMovie, showPurchaseDialog, unExpected);
			} )
			.Wait(1f)
			.Add(() => {
				eventReceivable = true;
			} )
			.Run();
		}

		private void PlayFullScreenMovie() {
			// startTime is shared by both callbacks below: the start callback sets it, and the
			// finish callback reads it.
			System.DateTime startTime = default(System.DateTime);

			// The watched state is saved and shown before playback begins, so the row already
			// looks watched when the player closes.
			DAO.Prefs.GameDataMovie.SetWatchedMovieId(model.ID);

			background.ChangeWatchedColor();
			buttonPlay.ChangeWatchedButton();

			SingletonMonoBehaviour<MoviePlayer>.instance.OnMoviePlayStartAsObservable().Subscribe((_) => {
				Models.Common.Analytics.Send("Play.Movie", Models.Common.Analytics.Referrer.SearchMovie, model.ID, false);

				startTime = System.DateTime.Now;
			} );

			SingletonMonoBehaviour<MoviePlayer>.instance.OnMoviePlayFinishAsObservable().Subscribe((_) => {
				// Elapsed seconds are truncated by the int cast, so a 95.7 s play forwards the
				// timer by 95.
				SingletonMonoBehaviour<Assemblies.Common.KidsTimer.Manager>.instance.ForwardTimer((int) (System.DateTime.Now - startTime).TotalSeconds);

				Root.instance.rectRaycaster.MeltEventReceivable();

				DAO.Prefs.GameDataMovie.SetLastPlayedTime();

				// After playback, purchased users see the review prompt and everyone else sees the
				// purchase dialog.
				if (DAO.Prefs.Purchasing.IsPurchased()) {
					ZennoVik.Utilities.UI.Review.Show(null, null, Color.white, 0.7f);
				} else {
					Assemblies.Common.Utilities.UI.ShowPurchaseDialog(null, null, true, Models.Common.Analytics.Referrer.SearchMovie);
				}
			});

			// On iPhone the player uses minimal controls and on other platforms full controls. The
			// movie is scaled with aspect fit on a black background.
			SingletonMonoBehaviour<MoviePlayer>.instance.PlayFullScreenMovie(model.CreateMovieURL(), Color.black, (Application.platform == RuntimePlatform.IPhonePlayer ? FullScreenMovieControlMode.Minimal : FullScreenMovieControlMode.Full), FullScreenMovieScalingMode.AspectFit);
		}
	}
}
