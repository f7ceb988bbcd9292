/*
 * Root scene object for the cake game. On Awake it registers itself as the static instance and as
 * the current transition root, sets the transition durations and turns off multi-touch. On Perform
 * it starts the BGM, initializes the cake model and opens either the new-arrival container or the
 * subject container, depending on a saved flag. Each frame it forwards key input to
 * keyEventManager. ConfirmBackToHome shows a yes/no dialog: yes sets the Tower model's floor and
 * launch fields and opens the download container, and no hides the dialog.
 */
using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using ZennoVik.UI.Loading;
using ZennoVik.UI.Dialog;
using ZennoVik.Utilities;
using ResourceLoader = ZennoVik.Libraries.ResourceLoader;
using Container = ZennoVik.UI.Dialog.Container;

namespace Assemblies.Cake 
{
    public class Root : TransitionRoot<Common.Transition.Container> 
    {
        private static Root _instance; 

        public static Root instance { get { return _instance; } }

        /// <summary>
        /// Cleared on the first yes tap so the navigation cannot start twice; once it is false,
        /// ConfirmBackToHome returns without showing a dialog.
        /// </summary>
        bool isBackEnable = true;

        public void Update()
        {
            // Runs registered key handlers every frame, for example the Escape handler that
            // RubCream's container maps to ConfirmBackToHome.
            keyEventManager.InvokeKeyEvent();
        }

        public override void Awake()
        {
            base.Awake();

            // Containers such as RubCream's reach this object through Root.instance, so it is
            // published in Awake, before Perform opens any container.
            _instance = this;
            TransitionRoot<Common.Transition.Container>.currentRoot = this;

            ZennoVik.UI.Loading.Container.SetTransitionDuration(1.0f, 1.0f);

            // Input
            Input.multiTouchEnabled = false;        // 複数指タップを無効
        }

        public override void Prepare()
        {
            base.Prepare();
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            //BGM再生
            ResourceLoader.instance.PlayBGM("Cake/Common/bgm_cake");
            Models.Cake.Cake.instance.Initialize();
            // The saved flag picks the first screen: the new-arrival screen when it is set,
            // otherwise subject selection.
            if (DAO.Prefs.GameDataPretendCakeShop.GetShouldShowNewArrivalScreen())
            {
                ShowContainer<Common.NewArrival.Container>();
            }
            else
            {
                ShowContainer<Common.Subject.Container>();
            }
        }

        public bool ConfirmBackToHome()
        {
            if (!isBackEnable)
            {
                // Returns true without a dialog once navigation has already started.
                return true;
            }
            var message = I18N.GetString("Dialog.BackToHome.Message");
            var title = I18N.GetString("Dialog.BackToHome.Title");
            var okButtonText = I18N.GetString("Dialog.BackToHome.ButtonPositive");
            var cancelButtonText = I18N.GetString("Dialog.BackToHome.ButtonNegative");
            var okButtonTextColor = Color.white;
            Container.OnSingleTapButtonDelegate onTapYesButton = delegate
            {
                // Checked again inside the callback, because the dialog can still be tapped after
                // the first yes.
                if (isBackEnable) 
                {
                    isBackEnable = false;
                    Models.Main.Tower.instance.selectFloorName = "Main";
                    Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
                    Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.Cake;
                    ZennoVik.Assemblies.Core.Root.currentRoot.ShowContainer<Common.Download.Container>();
                }
                return true;
            };
            Container.OnSingleTapButtonDelegate onTapNoButton = delegate
            {
                ZennoVik.Assemblies.Core.Root.currentRoot.HideContainer<ZennoVik.UI.Dialog.Container>();
                return true;
            };
            UnityEngine.TextAnchor messageAlign = UnityEngine.TextAnchor.MiddleCenter;
            ZennoVik.Utilities.UI.ShowDialog(message, title, okButtonText, cancelButtonText, onTapYesButton, onTapNoButton, null, okButtonTextColor, 0.7f, 60, 75, 60, null, null, null, null, messageAlign, false, true, null, string.Empty, 0, 0);
            // Returns true whether or not the dialog was shown.
            return true;
        }

        #region TransitionRoot
        override protected void OnTransitionContainerInstantiated(Common.Transition.Container container)
        {
            // Gives every transition container created by this root the Flower stencil.
            container.stencilType = Common.Transition.StencilType.Flower;
        }
        #endregion
    }
}
