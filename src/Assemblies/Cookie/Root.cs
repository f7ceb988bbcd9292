/*
 * Scene root for the cookie house. Awake registers it as the static instance and the current root,
 * sets the loading transition durations and turns off multi-touch. Perform starts the background
 * music and initializes the decoration model. It then shows either the new-arrival or the subject
 * container, depending on a saved preference. Update forwards key events every frame.
 * ConfirmBackToHome shows a localized dialog whose positive button points the tower model at the
 * cookie house floor and shows the download container.
 */
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.UI.Dialog;
using ZennoVik.Utilities;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using DAO.Prefs;

namespace Assemblies.Cookie
{
	public class Root : TransitionRoot<Assemblies.Common.Transition.Container>
	{
		private static Root _instance;
		private bool isBackEnable = true;

		public static Root instance
		{
			get { return _instance; }
		}

		public Root()
			: base()
		{
		}

		public void Update()
		{
			keyEventManager.InvokeKeyEvent();
		}

		public override void Awake()
		{
			base.Awake();
			_instance = this;
			TransitionRoot<Assemblies.Common.Transition.Container>.currentRoot = this;
			ZennoVik.UI.Loading.Container.SetTransitionDuration(1f, 1f);
			Input.multiTouchEnabled = false;
		}

		public override void Prepare()
		{
			base.Prepare();
		}

		public override IEnumerator Perform()
        {
			yield return StartCoroutine(base.Perform());
			ResourceLoader.instance.PlayBGM("Cookie/Common/BGM_cookiehouse", false);
			Models.Cookie.Decoration.instance.Initialize();
			if (DAO.Prefs.GameDataPretendCookieHouse.GetShouldShowNewArrivalScreen())
			{
				ShowContainer<Assemblies.Common.NewArrival.Container>();
			}
			else
			{
				ShowContainer<Assemblies.Common.Subject.Container>();
			}
		}

		public bool ConfirmBackToHome()
		{
			// Once leaving has been confirmed, isBackEnable is false and later calls return at
			// once without a dialog.
			if (!isBackEnable) return true;

			string title = I18N.GetString("Dialog.BackToHome.Title");
			ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onPositiveButton = delegate {
				// Re-checked so that repeated taps on the positive button set the tower state and
				// start the download only once.
				if (isBackEnable)
				{
					isBackEnable = false;
					Models.Main.Tower.instance.selectFloorName = "Main";
					Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
					Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.CookieHouse;
					ZennoVik.Assemblies.Core.Root.currentRoot.ShowContainer<Assemblies.Common.Download.Container>();
				}
				return true;
			};
			ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onNegativeButton = delegate {
				ZennoVik.Assemblies.Core.Root.currentRoot.HideContainer<ZennoVik.UI.Dialog.Container>();
				return true;
			};
			Color? titleFontColor = Color.white;
			string message = I18N.GetString("Dialog.BackToHome.Message");
			ZennoVik.Utilities.UI.ShowDialog(message, title, I18N.GetString("Dialog.BackToHome.ButtonPositive"), I18N.GetString("Dialog.BackToHome.ButtonNegative"), onPositiveButton, onNegativeButton, null, titleFontColor);
			// Returns true on both paths.
			return true;
		}

		protected override void OnTransitionContainerInstantiated(Assemblies.Common.Transition.Container container)
		{
			// Every transition container created under this root uses the hat stencil.
			container.stencilType = Assemblies.Common.Transition.StencilType.Hat;
		}
	}
}
