/*
 * Entry root for the lunch plate game. Awake makes it both the static instance and the current
 * root and fixes transition timing and single touch. Perform makes sure the lunch plate BGM is
 * playing, initializes the model, and opens either the new-arrival screen or the choice menu.
 * Update pumps the key event manager each frame, and transitions use a heart stencil.
 */
namespace Assemblies.LunchPlate
{
    using ZennoVik.Libraries;
    using Assemblies.Common.Transition;
    using ZennoVik.Assemblies.Core;
    using ZennoVik.UI.Dialog;
    using System.Collections;
    using UnityEngine;

    public class Root : TransitionRoot<Assemblies.Common.Transition.Container>
    {
        private static Root _instance;
        public static Root instance
        {
            get { return _instance; }
        }
        private bool isBackEnable = true;

        /// <summary>
        /// Key handlers registered through keyEventManager, such as the ending's Escape handler,
        /// are dispatched from here every frame.
        /// </summary>
        public void Update()
        {
            keyEventManager.InvokeKeyEvent();
        }

        override public void Awake()
        {
            base.Awake();

            _instance = this;
            currentRoot = this;

            ZennoVik.UI.Loading.Container.SetTransitionDuration(1f, 1f);
            UnityEngine.Input.multiTouchEnabled = false;
        }

        override public void Prepare()
        {
            base.Prepare();
        }

        override public IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // BGM restarts only when nothing plays on it or a different clip is loaded, so an
            // already running bgm_lunchplate track continues without restarting.
            if (!ResourceLoader.instance.IsPlaying("BGM") || ResourceLoader.instance.GetAudioSource("BGM").clip.name != "bgm_lunchplate")
            {
                ResourceLoader.instance.PlayBGM("LunchPlate/Common/bgm_lunchplate", false, 0f);
            }
            // The model is initialized on every Perform, before any child container reads
            // charactor or correct.
            Models.LunchPlate.LunchPlate.instance.Initialize();
            if (DAO.Prefs.GameDataPretendLunchPlate.GetShouldShowNewArrivalScreen())
            {
                // まだ料理を作っていないので、登場画面へ
                base.ShowContainer<Assemblies.Common.NewArrival.Container>();
            }
            else
            {
                // ランチプレートメイクメニューへ
                ShowContainer<Choice.Container>();
            }
        }

        /// <summary>
        /// Same dialog as the ending screen's, but it does not stop the SE, restore BGM volume or
        /// show the kids timer. isBackEnable here is this root's own flag.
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

            ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate positiveButtonDelegate = ()=>{
                if (isBackEnable)
                {
                    isBackEnable = false;
                    Models.Main.Tower.instance.selectFloorName = "Main";
                    Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
                    Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.LunchPlate;
                    Root.currentRoot.ShowContainer<Assemblies.Common.Download.Container>();
                }

                return true;

            };
            // Cancel only hides the dialog and keeps the flag set, so the dialog can be shown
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

        override protected void OnTransitionContainerInstantiated(Assemblies.Common.Transition.Container container)
        {
            container.stencilType = Assemblies.Common.Transition.StencilType.Heart;
        }
    }
}
