/*
 * Runs the lunch plate ending screen. Prepare queues voices, a sprite sheet and a result-dependent
 * background; Perform builds the scene and plays two voice lines. It then either hands off to the
 * common reward screen or shows the finish, replay and home buttons, depending on haveAllStamps.
 * The static instance set in Awake lets the child buttons call back here.
 */
namespace Assemblies.LunchPlate.Ending
{
    using ZennoVik;
    using ZennoVik.Libraries;
    using Assemblies.Common.Transition;
    using Assemblies.Common.UI;
    using ZennoVik.Assemblies.Core;
    using ZennoVik.Utilities;
    using static ZennoVik.Utilities.Sequence;
    using ZennoVik.UI.Dialog;
    using UnityEngine;

    public class Container : ZennoVik.Assemblies.Core.Container
    {
        /// <summary>
        /// Holds the last Container to run Awake and is null before that; the ending buttons reach
        /// this screen through it.
        /// </summary>
        private static Container _instance;
        public static Container instance
        {
            get { return _instance; }
        }
        private ButtonFinish buttonFinish;
        private ButtonReplay buttonReplay;
        /// <summary>
        /// True only when the saved stamp count is exactly 500. It is set in a prepare step and
        /// decides, at the end of the voice sequence, between the reward screen and the buttons.
        /// </summary>
        private bool haveAllStamps;
        /// <summary>
        /// Cleared once the dialog's positive button starts the trip home, so later presses of that
        /// button do nothing more.
        /// </summary>
        private bool isBackEnable = true;

        public Container() : base()
        {
        }

        override public void Awake()
        {
            _instance = this;
        }

        override public void Prepare()
        {
            base.Prepare();
            AddPrepareAudioItem("LunchPlate/Ending/Voice_lunch_ending_03");
            AddPrepareAudioItem("LunchPlate/Ending/Voice_lunch_ending_04");
            AddPrepareAudioItem("LunchPlate/Ending/Voice_lunch_ending_05");
            AddPrepareAudioItem("LunchPlate/Ending/Voice_lunch_ending_06");
            AddPrepareSpriteSheet("LunchPlate/Ending/Parts01");

            // Same rule as Ending.Background: with correct above 1 the character's own background
            // is preloaded, otherwise the common one.
            if (Models.LunchPlate.LunchPlate.instance.correct > 1)
            {
                AddPrepareRawImage("LunchPlate/Ending/bg_{0}".Sprintf(Models.LunchPlate.LunchPlate.instance.charactor.ToString().ToLower()));
            }
            else
            {
                AddPrepareRawImage("LunchPlate/Ending/bg_common");
            }

            // 必要な素材のプリフェッチメソッドを追加
            this.onPrepareDelegateList.Add((OnPrepareDelegate)delegate()
            {
                haveAllStamps = DAO.Prefs.GameDataReward.GetStampNum() == 500;

                return true;
            });
        }

        override public System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
            // Escape key-up is routed to ConfirmBackToHome.
            Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, ConfirmBackToHome);

            Instantiate<Background>();
            Instantiate<Charactor>();
            Instantiate<Desk>();
            Instantiate<Dish>();
            buttonFinish = Instantiate<ButtonFinish>();
            buttonReplay = Instantiate<ButtonReplay>();

            string voice1  = "LunchPlate/Ending/Voice_lunch_ending_03";
            string voice2  = "LunchPlate/Ending/Voice_lunch_ending_04";
            // With correct above 1, BGM is silenced, an ending SE starts and the success voice
            // pair replaces the default pair. The sequence's final step undoes the audio changes.
            if (Models.LunchPlate.LunchPlate.instance.correct > 1)
            {
                // BGM音量をオフ
                ResourceLoader.instance.GetAudioSource("BGM").volume = 0f;

                // 正当で流れるSEの登録
                ResourceLoader.instance.PlaySE("LunchPlate/Ending/SE_Ending", true, 0f);

                // 正解時の終了音声
                voice1 = "LunchPlate/Ending/Voice_lunch_ending_05";
                voice2 = "LunchPlate/Ending/Voice_lunch_ending_06";
            }

            // Each voice waits for the one before it, then 0.5 s more passes before the callback.
            // That callback stops SE and restores BGM volume on every path, even when no SE was
            // started.
            sequence.InitOrLoad("Ending")
                .PlayVoice(voice1)
                .WaitForFinishPlayVoice()
                .PlayVoice(voice2)
                .WaitForFinishPlayVoice()
                .Wait(0.5f)
                .Add((SequenceCallbackDelegate)delegate ()
                {
                    // SE停止
                    ResourceLoader.instance.StopSE();

                    // BGM音量をオン
                    ResourceLoader.instance.GetAudioSource("BGM").volume = 1f;

                    // Without the 500 stamps, the reward model is initialized and the root toggles
                    // to the common reward container. Otherwise the ending buttons, a home button
                    // and the kids timer are shown.
                    if (!haveAllStamps)
                    {
                        Models.Common.Reward.instance.Initialize(true);
                        Assemblies.LunchPlate.Root.instance.ToggleContainer<Assemblies.Common.Reward.Container, Container>(null, true, true);
                    }
                    else
                    {
                        ShowButtons();
                        Instantiate<ButtonHome>();
                        Assemblies.Common.KidsTimer.Manager.instance.SetKidsTimerShowable(true);
                    }
                })
                .Run();
        }

        private void ShowButtons()
        {
            buttonFinish.Show();
            buttonReplay.Show();

            Assemblies.Common.KidsTimer.Manager.instance.SetKidsTimerShowable(true);
        }

        /// <summary>
        /// Either button's tap handler calls this before its press sequence.
        /// </summary>
        public void DeactivateButtons()
        {
            buttonFinish.eventReceivable = false;
            buttonReplay.eventReceivable = false;
        }
        public void OnPointerDownEndButton()
        {
            Models.Common.Result.instance.onTapButtonEnd();
        }

        public void OnPointerDownReplayButton()
        {
            Models.Common.Result.instance.onTapButtonReplay();
        }

        /// <summary>
        /// Returns true on every path, and once isBackEnable is false no dialog is shown.
        /// </summary>
        public bool ConfirmBackToHome()
        {
            if (!isBackEnable)
            {
                return true;
            }

            Color? messageColor = Color.white;
            string message = I18N.GetString("Dialog.BackToHome.Message");
            string title = I18N.GetString("Dialog.BackToHome.Title");
            string positiveButtonText = I18N.GetString("Dialog.BackToHome.ButtonPositive");
            string negativeButtonText = I18N.GetString("Dialog.BackToHome.ButtonNegative");

            // The positive handler rechecks isBackEnable, so only its first run restores audio and
            // sets the Tower model's floor name, launch mode and launch floor. That same first run
            // also shows the kids timer and the download container.
            ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate positiveButtonDelegate = ()=>{
                if (isBackEnable)
                {
                    // SE停止
                    ResourceLoader.instance.StopSE();

                    // BGM音量をオン
                    ResourceLoader.instance.GetAudioSource("BGM").volume = 1f;

                    isBackEnable = false;
                    Models.Main.Tower.instance.selectFloorName = "Main";
                    Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
                    Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.LunchPlate;
                    Assemblies.Common.KidsTimer.Manager.instance.SetKidsTimerShowable(true);
                    Root.currentRoot.ShowContainer<Assemblies.Common.Download.Container>();
                }

                return true;

            };
            // Cancel only hides the dialog and leaves isBackEnable as it is, so Escape can open it
            // again.
            ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate negativeButtonDelegate = (ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate)delegate()
            {
                Root.currentRoot.HideContainer<ZennoVik.UI.Dialog.Container>();
                return true;
            };

            ZennoVik.Utilities.UI.ShowDialog(
                message,
                title,
                positiveButtonText,
                negativeButtonText,
                positiveButtonDelegate,
                negativeButtonDelegate,
                backgroundColor: messageColor
            );
            return true;
        }
    }
}
