/*
 * Runs the results screen. It queues sounds and sprite sheets, picks which of the nine character
 * cells count as correct from correctState, then creates Background and Frame, whose cells each
 * add a curtain. Every curtain reports through CurtainOpend; on the ninth report, a timed sequence
 * plays the roulette, signals all cells through a subject so they judge, then shows confetti, the
 * smile result and praise voices. It ends by moving to the Reward container or, when all stamps
 * are collected, by running purchase and review prompts and showing buttons. Escape opens a
 * confirmation that can leave for the Download container.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.UI.Dialog;
using ZennoVik.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assemblies.Common.KidsTimer;
using UniRx;
using Assemblies.Common.UI;

namespace Assemblies.Common.Result {
	public class Container : ZennoVik.Assemblies.Core.Container {
        /// <summary>
        /// Counts CurtainOpend calls; the sequence starts only at exactly 9, one call per cell that
        /// Frame creates.
        /// </summary>
        private int curtainOpendNum = 0;
        /// <summary>
        /// Starts with all nine cell indices as winners. Prepare removes random entries according
        /// to correctState, and Chara and CharaBackground then query the list with Contains.
        /// </summary>
        private List<int> _resultGoodCharaIndexList = new List<int> {
            0,
            1,
            2,
            3,
            4,
            5,
            6,
            7,
            8,
        };
        public List<int> resultGoodCharaIndexList {
            get {
                return this._resultGoodCharaIndexList;
            }
        }
        /// <summary>
        /// Emits from CurtainOpend when the roulette starts; every Chara and CharaBackground
        /// subscribes through OpenedAllCurtainAsObservable.
        /// </summary>
        private UniRx.Subject<Unit> _subjectOpenedAllCurtain = new UniRx.Subject<Unit>();

        /// <summary>
        /// These are created only when haveAllStamps is true, so ShowButtons and DeactivateButtons
        /// rely on that state.
        /// </summary>
        private ButtonEnd buttonEnd;
        private ButtonReplay buttonReplay;

        private bool haveAllStamps;

        /// <summary>
        /// Cleared when the player confirms going home, so later Escape presses show nothing; no
        /// shown code sets it back.
        /// </summary>
        private bool isBackEnable = true;

        /// <summary>
        /// Awake sets this to the latest instance, and the cells reach the container through it.
        /// </summary>
        private static Container _instance;
        public static Container instance {
            get {
                return _instance;
            }
        }

        override public void Awake() {
            _instance = this;
        }

        /// <summary>
        /// Queues the sounds and sheets used later; the smile sound and praise voice are picked by
        /// the numeric value of correctState.
        /// </summary>
        private void PrepareResources() {
            // 音
            this.AddPrepareAudioItem("Common/Result/SE_StartRoulette");
            this.AddPrepareAudioItem("Common/Result/SE_DrumRoll");
            this.AddPrepareAudioItem("Common/Result/SE_StopRoulette");
            this.AddPrepareAudioItem("Common/Result/SE_Smile_{0:D2}".Sprintf((int)Models.Common.Result.instance.correctState));
            this.AddPrepareAudioItem("Common/Result/SE_Audience");
            this.AddPrepareAudioItem("Common/Result/Voice_Praise_Smile_{0:D2}".Sprintf((int)Models.Common.Result.instance.correctState));
            this.AddPrepareAudioItem("Common/Result/SE_Audience");
            this.AddPrepareAudioItem("Common/Result/Voice_Praise");
            this.AddPrepareAudioItem("Common/SE_Select02");
            // 画像
            this.AddPrepareSpriteSheet("Common/Result/Parts01");
            this.AddPrepareSpriteSheet("Common/Result/Badtzmaru");
            this.AddPrepareSpriteSheet("Common/Result/Cinnamon");
            this.AddPrepareSpriteSheet("Common/Result/Hellokitty");
            this.AddPrepareSpriteSheet("Common/Result/Keroppi");
            this.AddPrepareSpriteSheet("Common/Result/Kiki");
            this.AddPrepareSpriteSheet("Common/Result/Kuromi");
            this.AddPrepareSpriteSheet("Common/Result/Lala");
            this.AddPrepareSpriteSheet("Common/Result/Mimmy");
            this.AddPrepareSpriteSheet("Common/Result/Mymelody");
            this.AddPrepareSpriteSheet("Common/Result/Mysweetpiano");
            this.AddPrepareSpriteSheet("Common/Result/Pompompurin");
        }

        override public void Prepare() {
            this.PrepareResources();

			base.Prepare();

            this.onPrepareDelegateList.Add(() => {
                // removeNum is how many winners are dropped: Nothing leaves 2 of 9, One leaves 3,
                // Two leaves 6, and Three or any other state keeps all 9.
                int removeNum = 0;
                switch (Models.Common.Result.instance.correctState) {
                    case Models.Common.Result.CorrectState.Nothing:
                        removeNum = 7;
                        break;
                    case Models.Common.Result.CorrectState.One:
                        removeNum = 6;
                        break;
                    case Models.Common.Result.CorrectState.Two:
                        removeNum = 3;
                        break;
                    case Models.Common.Result.CorrectState.Three:
                        break;
                    default:
                        break;
                }
                for (int i = 0; i < removeNum; i++) {
                    // Count is read again on each pass because the list shrinks by one with every
                    // removal.
                    this._resultGoodCharaIndexList.RemoveAt(RandomController.Range(0, this.resultGoodCharaIndexList.Count));
                }

                // Only an exact count of 500 counts as having all stamps.
                this.haveAllStamps = DAO.Prefs.GameDataReward.GetStampNum() == 500;

                return true;
            });
        }

        override public IEnumerator Perform() {
            yield return StartCoroutine(base.Perform());

            Models.Common.Analytics.SendWithContents("View.Result", Models.Common.Result.instance.correctState);

            // Escape is routed to ConfirmBackToHome, which returns true on every path.
            Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, this.ConfirmBackToHome);

            this.Instantiate<Background>();
            this.Instantiate<Frame>();

            // The end and replay buttons are created here but shown only by ShowButtons at the end
            // of the curtain sequence.
            if (this.haveAllStamps) {
                this.buttonEnd = this.Instantiate<ButtonEnd>();
                this.buttonReplay = this.Instantiate<ButtonReplay>();
            }
        }

        public System.IObservable<Unit> OpenedAllCurtainAsObservable() {
            return this._subjectOpenedAllCurtain.AsObservable();
        }

        public void CurtainOpend() {
            this.curtainOpendNum ++;
            // The check is for exactly nine, not at least nine, so calls after the ninth never
            // restart the sequence.
            if (this.curtainOpendNum == 9) {
                this.sequence.
                    InitOrLoad("CurtainOpend").
                    Wait(1.0f).
                    PlayBGM("Common/Result/SE_StartRoulette", null, true).
                    PlaySE("Common/Result/SE_DrumRoll").
                    Add(() => {
                        // This starts StartJudge in every cell. The 5 s wait below matches the
                        // first row's 5 s judge delay, so the roulette sounds stop as the first
                        // verdicts appear.
                        this._subjectOpenedAllCurtain.OnNext(Unit.Default);
                        
                        this.sequence.
                            InitOrLoad("StopSounds").
                            Wait(5f).
                            Add(() => {
                                ResourceLoader.instance.StopBGM();
                                ResourceLoader.instance.StopSE();
                            }).
                            PlaySE("Common/Result/SE_StopRoulette").
                            Wait(1.5f).
                            Add(() => {
                                this.Instantiate<ParticleConfetti>();
                            }).
                            PlaySE("Common/Result/SE_Smile_{0:D2}".Sprintf((int)Models.Common.Result.instance.correctState)).
                            PlayBGM("Common/Result/SE_Audience").
                            Wait(4.5f).
                            Add(() => {
                                this.Instantiate<SmileResult>();

                                // WaitAudience is started from inside this step and switches to
                                // the model's default BGM once the audience track has finished.
                                this.sequence.
                                    InitOrLoad("WaitAudience").
                                    WaitForFinishPlayBGM().
                                    PlayBGM(Models.Common.Result.instance.defaultBgmName, null, true).
                                    Run();
                            }).
                            PlayVoice("Common/Result/Voice_Praise_Smile_{0:D2}".Sprintf((int)Models.Common.Result.instance.correctState)).
                            Wait(1f).
                            WaitForFinishPlayVoice().
                            PlayVoice("Common/Result/Voice_Praise").
                            Wait(1f).
                            WaitForFinishPlayVoice().
                            Wait(1f).
                            Add(() => {
                                // Without all stamps, the Reward model is initialized and the
                                // Reward container replaces this one. With all stamps, the
                                // purchase helper runs; its first callback opens the review
                                // prompt, and both review outcomes show the buttons.
                                if (!this.haveAllStamps) {
                                    Models.Common.Reward.instance.Initialize(true);
                                    TransitionRoot<Assemblies.Common.Transition.Container>.currentRoot.ToggleContainer<Assemblies.Common.Reward.Container, Container>(null, true, true);
                                } else {
                                    // すべてのスタンプが集まっていたら終了時にレビュー表示

                                    Assemblies.Common.Utilities.UI.ShowPurchaseDialogIfNotPurchased(() => {
                                        ZennoVik.Utilities.UI.Review.Show(() => {
                                            // 今後見ないにした場合
                                            this.ShowButtons();
                                        }, () => {
                                            // 完了/今は見ないにした場合
                                            this.ShowButtons();
                                        }, Color.white, 0.7f);
                                    }, () => {
                                        // The other callback adds a home button instead of showing
                                        // the end and replay buttons.
                                        this.Instantiate<UI.ButtonHome>();
                                        SingletonMonoBehaviour<Manager>.instance.SetKidsTimerShowable(true);
                                    }, true, Models.Common.Analytics.Referrer.Result);
                                }
                            }).
                            Run();
                    }).
                    Run();
            }
        }

        /// <summary>
        /// Requires buttonEnd and buttonReplay, which exist only when haveAllStamps is true; it
        /// also lets the kids timer show again.
        /// </summary>
        private void ShowButtons() {
            this.buttonEnd.Show();
            this.buttonReplay.Show();

            SingletonMonoBehaviour<Manager>.instance.SetKidsTimerShowable(true);
        }

        /// <summary>
        /// Has the same precondition as ShowButtons; clearing eventReceivable stops further taps on
        /// both buttons.
        /// </summary>
        public void DeactivateButtons() {
            this.buttonEnd.eventReceivable = false;
            this.buttonReplay.eventReceivable = false;
        }

        public void OnPointerDownEndButton() {
            Models.Common.Result.instance.onTapButtonEnd();
        }

        public void OnPointerDownReplayButton() {
            Models.Common.Result.instance.onTapButtonReplay();
        }

        /// <summary>
        /// When going home has already been confirmed, this returns without opening the dialog.
        /// </summary>
        public bool ConfirmBackToHome() {
            if (!this.isBackEnable) {
                return true;
            }

            var titleColor = Color.white;

            string message = I18N.GetString("Dialog.BackToHome.Message");
            string title = I18N.GetString("Dialog.BackToHome.Title");
            string buttonPositiveText = I18N.GetString("Dialog.BackToHome.ButtonPositive");
            string buttonNegativeText = I18N.GetString("Dialog.BackToHome.ButtonNegative");

            ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onTapButtonPositive = () => {
                // Checked again inside the callback so that a second tap on the positive button
                // cannot run the transition twice.
                if (this.isBackEnable) {
                    // バックボタンを無効化する
                    this.isBackEnable = false;

                    // 塔の起点を指定
                    Models.Main.Tower.instance.selectFloorName = "Main";

                    // 起動モードを指定
                    Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;

                    // 起動フロアを指定
                    Scene scene = SceneManager.GetActiveScene();
                    // Maps the active scene to the tower floor to start from; any other scene name
                    // leaves launchFloor unchanged.
                    switch (scene.name) {
                        case "Cake":
                            Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.Cake;
                            break;
                        case "Ice":
                            Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.Ice;
                            break;
                        case "Cookie":
                            Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.CookieHouse;
                            break;
                        default:
                            break;
                    }

                    SingletonMonoBehaviour<Manager>.instance.SetKidsTimerShowable(true);
                    Root.currentRoot.ShowContainer<Assemblies.Common.Download.Container>();
                }

                return true;
            };
            ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onTapButtonNegative = () => {
                // The negative button only hides the dialog; isBackEnable stays true, so Escape
                // can ask again.
                Root.currentRoot.HideContainer<ZennoVik.UI.Dialog.Container>();

                return true;
            };

            ZennoVik.Utilities.UI.ShowDialog(
                message,
                title,
                buttonPositiveText,
                buttonNegativeText,
                onSingleTapButtonPositive: onTapButtonPositive,
                onSingleTapButtonNegative: onTapButtonNegative,
                backgroundColor: titleColor
            );

            return true;
        }
    }
}
