/*
 * Builds and runs the tower menu screen. During preparation it sets up floor statuses and starts
 * the new-arrival and information requests. Perform creates the menu buttons, and the OnPerform
 * step then calls ShowFloor to open the information banner, show the buttons and, after half a
 * second, make them tappable. Purchase state decides which optional buttons exist: the purchase
 * button only when not purchased, and the free button plus the free movie list only when the
 * status is not valid. StartContents turns a numeric content code into a download screen, dialog
 * or free movie, and the static instance points at the most recently awakened container.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;
using UnityEngine.Purchasing;
using ZennoVik;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.UI.CommonLinks;
using ZennoVik.Utilities;
using Application = UnityEngine.Application;
using Models.Common;

namespace Assemblies.Main.Tower
{
	public class Container : ZennoVik.Assemblies.Core.Container
	{
		Background background;
		ButtonPurchase buttonPurchase;
		ButtonReward buttonReward;
		ButtonCake buttonCake;
		ButtonCookie buttonCookie;
		ButtonMovie buttonMovie;
		ButtonIce buttonIce;
		ButtonFree buttonFree;
		ButtonSetting buttonSetting;
		ButtonLunchPlate buttonLunchPlate;
		Models.Movie.List modelList;
		Models.Movie.Preview playFreeMovieModel;
		/// <summary>
		/// Only ever cleared to false in this class: by the free movie finish handler and by the
		/// cancel callbacks of the child lock, trial and purchase dialogs.
		/// </summary>
		bool _lockEventReceivable;
		AppLinkSpinner _spinner;
		/// <summary>
		/// Set in Awake, so it holds the last awakened Container; dialog callbacks reach
		/// ChangeStatusToPurchased through it.
		/// </summary>
		static Container _instance;

		public bool lockEventReceivable {
			get { return _lockEventReceivable; }
			set {
				if(_lockEventReceivable != value) {
					_lockEventReceivable = value;
				}
			}
		}

		public AppLinkSpinner spinner {
			get { return _spinner; }
		}

		public static Container instance {
			get { return _instance; }
		}

		public override void Awake()
		{
			_instance = this;
		}

		void PrepareResources()
		{
			AddPrepareSpriteSheet("Main/Tower/Parts01");
			AddPrepareAudioItem("Main/Common/BGM_Main");
		}

		public override void Prepare()
		{
			base.Prepare();

			// 起動に必要なデータが揃ったか確認する

			onPrepareDelegateList.Add(
				() => {
					// Release builds always rebuild floor statuses from scratch; debug builds also
					// add the DebugRoot panel and let the stored debugFloorStatus choose the
					// update, e.g. Sleep calls UpdateFloorStatusesOnlySleep.
					if(Debug.isDebugBuild == false) {
						Models.Main.Tower.instance.InitializeFloorStatuses();
					}
					else {
						Instantiate<DebugRoot>();

						var status = Models.Main.Tower.instance.debugFloorStatus;

						switch(status) {
							case Models.Main.Tower.FloorStatus.Nothing:
								Models.Main.Tower.instance.InitializeFloorStatuses();
								break;
							case Models.Main.Tower.FloorStatus.Normal:
								Models.Main.Tower.instance.UpdateFloorStatusesOnlyNormal();
								break;
							case Models.Main.Tower.FloorStatus.NewArrival:
								Models.Main.Tower.instance.UpdateFloorStatusesOnlyNewArrival();
								break;
							case Models.Main.Tower.FloorStatus.Sleep:
								Models.Main.Tower.instance.UpdateFloorStatusesOnlySleep();
								break;
						}
					}

					// The delegate returns true right after starting both requests, without
					// checking their results.
					Models.Common.NewArrival.instance.GetNewArrivalMovieIdFromServer();
					Models.Common.NewArrival.instance.GetInformationListFromServer();
					return true;
				}
			);

			// ShowFloor relies on the buttons that Perform creates, so OnPerform must not run
			// before Perform has finished.
			didPerformDelegateList.Add(OnPerform);
		}

		public override System.Collections.IEnumerator Perform()
		{
			// The base Perform runs to completion before any button is instantiated.
			yield return StartCoroutine(base.Perform());

			// 画面に表示するオブジェクトをインスタンス化しておく

			buttonReward = Instantiate<ButtonReward>();
			buttonCake = Instantiate<ButtonCake>();
			buttonCookie = Instantiate<ButtonCookie>();
			buttonIce = Instantiate<ButtonIce>();
			buttonMovie = Instantiate<ButtonMovie>();
			buttonSetting = Instantiate<ButtonSetting>();
			buttonLunchPlate = Instantiate<ButtonLunchPlate>();

			// buttonPurchase and buttonFree stay null when these conditions are false, which is
			// why ShowFloor repeats the same checks before showing or activating them.
			if(DAO.Prefs.Purchasing.IsPurchased() == false) {
				// 購入済みならいらない
				buttonPurchase = Instantiate<ButtonPurchase>();
			}

			if(!DAO.Prefs.Purchasing.IsValidStatus()) {
				// 非購入かつ無料トライアル中でも無いなら
				buttonFree = Instantiate<ButtonFree>();

				// Loaded only on this path, so modelList is null when the status is valid;
				// StartContents case 2 passes it to GetFreeMovieModel.
				modelList = new Models.Movie.List();
				modelList.LoadMovieList(Models.Movie.List.Type.Free, Models.Movie.List.OrderType.Free);
			}
		}

		void OnPerform()
		{
			ShowFloor();
		}

		/// <summary> 塔を表示する </summary>
		public void ShowFloor()
		{
			Models.Common.Analytics.Send("View.Menu");

			// The background is created only on the first call, so later calls to ShowFloor reuse
			// it.
			if(background == null) {
				background = Instantiate<Background>();
			}

			// BGM is restarted only when nothing plays on the BGM channel or a different clip is
			// playing, so coming back while BGM_Main plays keeps the music running.
			if(ResourceLoader.instance.IsPlaying("BGM") == false
				|| ResourceLoader.instance.GetAudioSource("BGM").clip.name != "BGM_Main") {
				ResourceLoader.instance.PlayBGM("Main/Common/BGM_Main");
			}


			// コンテンツインフォメーション
			sequence.Init("ShowFloor")

					.Add(() => {
						// Requests the information banner, a 1400 by 1000 area anchored at the
						// middle center, and keeps the handle for the nested wait below.
						var appLinkInformation = ZennoVik.Utilities.UI.AppLink(instance, ZennoVik.UI.CommonLinks.AppLink.Type.HelloKittyLaboInformation, ZennoVik.UI.CommonLinks.AppLink.Mode.Banner, ZennoVik.Assemblies.Core.Rect.Anchor.MiddleCenter, Vector2.zero, new Vector2(1400, 1000), 140, 140);

						// Polls until the banner leaves the loading state; a failed load gets no
						// close button.
						sequence.InitOrLoad("WaitInformation")
								.WaitForResult(() => appLinkInformation.loadState != ZennoVik.UI.CommonLinks.AppLink.LoadState.Loadind)
								.Add(() => {
									if(appLinkInformation.loadState == ZennoVik.UI.CommonLinks.AppLink.LoadState.Success) {
										// ロード成功時に閉じるボタンを表示
										var buttonCloseInformation = appLinkInformation.contents.Instantiate<ButtonCloseInformation>();

										buttonCloseInformation.parent = appLinkInformation;
									}
                            })
                            .Run();

						// Kept in _spinner and exposed read-only through the spinner property.
						_spinner = Instantiate<AppLinkSpinner>();

						Instantiate<AppLink>();

						// Buttons are only shown in this step; activation comes in the next step
						// after the 0.5 second wait.
						buttonReward.Show();
						buttonCake.Show();
						buttonCookie.Show();
						buttonMovie.Show();
						buttonIce.Show();
						buttonSetting.Show();

						if(DAO.Prefs.Purchasing.IsPurchased() == false) {
							buttonPurchase.Show();
						}

						if(!DAO.Prefs.Purchasing.IsValidStatus()) {
							buttonFree.Show();
						}
					})
					.Wait(0.5f)
					.Add(() => {
						// 触れるようにする
						Root.instance.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, Root.instance.ConfirmApplicationQuit);
						buttonReward.Activate();
						buttonCake.Activate();
						buttonCookie.Activate();
						buttonMovie.Activate();
						buttonIce.Activate();
						buttonSetting.Activate();

						if(DAO.Prefs.Purchasing.IsPurchased() == false) {
							buttonPurchase.Activate();
						}

						if(!DAO.Prefs.Purchasing.IsValidStatus()) {
							buttonFree.Activate();
						}
					})
					.Run();
		}

		public void StartContents(int contents)
		{
			// Codes: 1 movie downloads, 2 free movie, 3 cake, 4 ice, 5 cookie, 6 settings behind
			// the child lock, 7 lunch plate; any other value does nothing.
			switch(contents) {
				case 1:
					Models.Common.Analytics.Send("Tap.Menu.Movie");
					StartMovieContents();
					break;
				case 2:
					// Events are frozen for the whole free movie; the finish handler melts them
					// again after recording the movie id and play time, then offers the purchase
					// dialog.
					Main.Root.instance.rectRaycaster.FreezeEventReceivable();

					playFreeMovieModel = Models.Main.Tower.instance.GetFreeMovieModel(modelList);

					SingletonMonoBehaviour<MoviePlayer>.instance.OnMoviePlayFinishAsObservable().Subscribe(_ =>
																										   {
						lockEventReceivable = false;

						DAO.Prefs.GameDataMain.SetLastPlayedFreeMovieId(playFreeMovieModel.ID);
						DAO.Prefs.GameDataMovie.SetLastPlayedTime();
						Main.Root.instance.rectRaycaster.MeltEventReceivable();
						Common.Utilities.UI.ShowPurchaseDialog(() => {
							instance.ChangeStatusToPurchased();
						},
															   null,
															   true,
															   Models.Common.Analytics.Referrer.TowerFreeMovie);
					});

					Models.Common.Analytics.Send("Tap.Menu.FreeMovie");
					Models.Common.Analytics.Send("Tap.FreeMovie", Models.Common.Analytics.Referrer.TowerFreeMovie, playFreeMovieModel.ID);

					// Every platform except iPhone gets full movie controls; iPhone gets minimal
					// controls.
					SingletonMonoBehaviour<MoviePlayer>.instance.PlayFullScreenMovie(playFreeMovieModel.CreateMovieURL(), Color.black, Application.platform != RuntimePlatform.IPhonePlayer ? FullScreenMovieControlMode.Full : FullScreenMovieControlMode.Minimal);
					break;
				case 3:
					Models.Common.Analytics.Send("Tap.Menu.Cake");
					StartPretendContents("Cake", RemainTrialDialog.Contents.Cake, Models.Common.Analytics.Referrer.TowerCake);
					break;
				case 4:
					Models.Common.Analytics.Send("Tap.Menu.Ice");
					StartPretendContents("Ice", RemainTrialDialog.Contents.IceCream, Models.Common.Analytics.Referrer.TowerIce);
					break;
				case 5:
					Models.Common.Analytics.Send("Tap.Menu.Cookie");
					StartPretendContents("Cookie", RemainTrialDialog.Contents.CookieHouse, Models.Common.Analytics.Referrer.TowerCookie);
					break;
				case 6:
					Models.Common.Analytics.Send("View.ChildLock", Models.Common.Analytics.Referrer.TowerSetting);
					// Unlocking switches to the Setting container, while the third callback just
					// clears lockEventReceivable.
					Common.Utilities.UI.ShowChildLock(() => {
						Models.Common.Analytics.Send("Unlock.ChildLock", Models.Common.Analytics.Referrer.TowerSetting);
						Root.instance.ToggleContainer<Setting.Container, Container>(null, true, true);
					},
													  null,
													  () => {
														  lockEventReceivable = false;
					});
					break;
				case 7:
					Models.Common.Analytics.Send("Tap.Menu.LunchPlate");
					StartPretendContents("LunchPlate", RemainTrialDialog.Contents.LunchPlate, Models.Common.Analytics.Referrer.TowerLunchPlate);
					break;
			}
		}

		///<summary> ステータスを購入済みに変更する　塔が消えて表示し直し</summary>
		public void ChangeStatusToPurchased()
		{
			// Launch mode and floor are written before the container toggles to itself, so the
			// rebuilt tower reads them.
			Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
			Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.Movie;
			Root.instance.ToggleContainer<Container, Container>(null, true, true);

			// The lunch plate and ice buttons refresh their lock state after the toggle.
			buttonLunchPlate.SetLockStatus();

			buttonIce.SetLockStatus();
		}

		/// <summary> コンテンツダウンロード画面を開始する</summary>
		void StartMovieContents()
		{
			// selectFloorName is set before the download container opens, as StartPretendContents
			// also does.
			Models.Main.Tower.instance.selectFloorName = "Movie";
			Root.instance.ShowContainer<Common.Download.Container>();
		}

		///<summary> 購入状態に応じて、ダウンロード画面・お試し残り回数ダイアログ・購入ダイアログのどれかを出す</summary>
		void StartPretendContents(string selectFloorName, RemainTrialDialog.Contents contents, Models.Common.Analytics.Referrer referrer)
		{
			Models.Main.Tower.instance.selectFloorName = selectFloorName;

			// Three callbacks plus null: open downloads directly, show the remaining-trial dialog
			// whose confirm opens downloads with shouldConsumeFreeTrialTicketRemain set, or show
			// the purchase dialog; both dialogs' cancel paths clear lockEventReceivable.
			Models.Common.Purchasing.DispatchByStatus(
				() => {
					Root.instance.ShowContainer<Common.Download.Container>();
				},
				() => {
					Common.Utilities.UI.ShowRemainTrialDialog(
						contents,
						() => {
							Root.instance.ShowContainer<Common.Download.Container>(x => {
								x.shouldConsumeFreeTrialTicketRemain = true;
							});
						},
						() => {
							lockEventReceivable = false;
						},
						referrer
					);
				},
				() => {
					Common.Utilities.UI.ShowPurchaseDialog(
						() => {
							Container.instance.ChangeStatusToPurchased();
						},
						() => {
							lockEventReceivable = false;
						},
						true,
						referrer
					);
				},
				null
			);
		}
	}
}
