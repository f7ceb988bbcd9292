/*
 * Top-level scene root that registers itself as the current root, installs shared managers, and on
 * perform shows either the tower or the splash container depending on the launch mode. It pumps
 * the key event manager every frame; containers register their Escape handlers with that manager
 * through currentRoot. It also provides navigation and quit-confirmation helpers, and forwards a
 * permission result string to a stored callback.
 */
namespace Assemblies.Main
{
	using System;
	using UnityEngine;
	using Assemblies.Common.KidsTimer;
	using Assemblies.Common.Transition;
	using ZennoVik;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	using ZennoVik.UI.Dialog;
	using ZennoVik.UI.Loading;
	using ZennoVik.Utilities;
	using Application = UnityEngine.Application;
	using Models.Main;
	
	public class Root : TransitionRoot<Assemblies.Common.Transition.Container>
	{
		public delegate void OnCompleteRequestPermissionDelegate(int result);
		private static Root _instance;
		/// <summary>
		/// Can only be set from outside; OnCompleteRequestPermission invokes it if present.
		/// </summary>
		private Root.OnCompleteRequestPermissionDelegate _onCompleteRequestPermissionDelegate;
		public static Root instance
		{
			get
			{
				return Root._instance;
			}
		}
		public Root.OnCompleteRequestPermissionDelegate onCompleteRequestPermissionDelegate
		{
			set
			{
				this._onCompleteRequestPermissionDelegate = value;
			}
		}
		public void Update()
		{
			base.keyEventManager.InvokeKeyEvent();
		}
		public override void Awake()
		{
			base.Awake();
			Root._instance = this;
			// Both the local instance and the shared currentRoot point here, so code using either
			// reaches this root.
			TransitionRoot<Assemblies.Common.Transition.Container>.currentRoot = this;
			ZennoVik.UI.Loading.Container.SetTransitionDuration(1f, 1f);
			Input.multiTouchEnabled = false;
		}
		public override void Prepare()
		{
			base.Prepare();
			SingletonMonoBehaviour<Manager>.Install(null);
			FlurryManager.Install();
		}
		public override System.Collections.IEnumerator Perform()
		{
			yield return this.StartCoroutine(base.Perform());
			// Launch modes other than these two show no container.
			switch (Models.Main.Tower.instance.launchMode)
			{
			case Models.Main.Tower.LaunchMode.Tower:
				base.ShowContainer<Assemblies.Main.Tower.Container>(null);
				break;
			case Models.Main.Tower.LaunchMode.OpeningMovie:
				base.ShowContainer<Assemblies.Main.Splash.Container>(null);
				break;
			}
		}
		public bool BackToHomeFromSetting()
		{
			// Stored on the Tower model before the toggle, so the values are already in place when
			// the tower container is shown.
			Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
			Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.Setting;
			base.ToggleContainer<Assemblies.Main.Tower.Container, Assemblies.Main.Setting.Container>(null, true, true);
			return true;
		}
		public bool ConfirmApplicationQuit()
		{
			string title = I18N.GetString("Dialog.ApplicationQuit.Title", string.Empty, false, false);
			Nullable<UnityEngine.Color> titleColor = Color.white;
			string message = I18N.GetString("Dialog.ApplicationQuit.Message", string.Empty, false, false);
			ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onPositive = delegate
			{
				Application.Quit();
				return true;
			}
			;
			ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onNegative = delegate
			{
				ZennoVik.Assemblies.Core.Root.currentRoot.HideContainer<ZennoVik.UI.Dialog.Container>();
				return true;
			}
			;
			// The positive button quits the application; the negative button just hides the dialog
			// container.
			ZennoVik.Utilities.UI.ShowDialog(message, title, I18N.GetString("Dialog.ApplicationQuit.ButtonPositive", string.Empty, false, false), I18N.GetString("Dialog.ApplicationQuit.ButtonNegative", string.Empty, false, false), onPositive, onNegative, null, titleColor, new Nullable<float>(0.7f), 60, 75, 60, null, null, null, null, TextAnchor.MiddleCenter, false, true, null, string.Empty, 0, 0);
			return true;
		}
		protected override void OnTransitionContainerInstantiated(Assemblies.Common.Transition.Container container)
		{
			// Transition containers created by this root use the Ribbon stencil.
			container.stencilType = StencilType.Ribbon;
		}
		public void OnCompleteRequestPermission(string result)
		{
			if (this._onCompleteRequestPermissionDelegate != null)
			{
				// int.Parse throws on non-numeric text, and when no callback is set the result is
				// dropped.
				this._onCompleteRequestPermissionDelegate(int.Parse(result));
			}
		}
	}
}
