using System.Collections;
using UnityEngine;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;

namespace Assemblies.Ice
{
	/// <summary>
	/// Scene root of the ice cream game: it polls the back key, starts the BGM and the round, and
	/// chooses the first screen (new arrivals or the subject).
	/// </summary>
	public class Root : TransitionRoot<Common.Transition.Container>
	{
		private static Root _instance;
		private bool isBackEnable = true;

		public static Root instance { get { return _instance; } }

		public void Update()
		{
			keyEventManager.InvokeKeyEvent();
		}

		public override void Awake()
		{
			base.Awake();
			_instance = this;
			currentRoot = this;
			ZennoVik.UI.Loading.Container.SetTransitionDuration(1f, 1f);
			Input.multiTouchEnabled = false;
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			ResourceLoader.instance.PlayBGM("Ice/Common/bgm_icecream");
			Models.Ice.Ice.instance.Initialize();
			if (DAO.Prefs.GameDataPretendIceCream.GetShouldShowNewArrivalScreen())
			{
				ShowContainer<Common.NewArrival.Container>();
			}
			else
			{
				ShowContainer<Common.Subject.Container>();
			}
		}

		/// <summary>
		/// Escape handler: asks before going back to the tower on the ice floor. Once the way home
		/// has begun, further presses are swallowed.
		/// </summary>
		public bool ConfirmBackToHome()
		{
			if (!isBackEnable) return true;
			ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onPositive = delegate {
				if (isBackEnable)
				{
					isBackEnable = false;
					Models.Main.Tower.instance.selectFloorName = "Main";
					Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
					Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.Ice;
					currentRoot.ShowContainer<Common.Download.Container>();
				}
				return true;
			};
			ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate onNegative = delegate {
				currentRoot.HideContainer<ZennoVik.UI.Dialog.Container>();
				return true;
			};
			ZennoVik.Utilities.UI.ShowDialog(I18N.GetString("Dialog.BackToHome.Message"), I18N.GetString("Dialog.BackToHome.Title"), I18N.GetString("Dialog.BackToHome.ButtonPositive"), I18N.GetString("Dialog.BackToHome.ButtonNegative"), onPositive, onNegative, null, Color.white);
			return true;
		}

		protected override void OnTransitionContainerInstantiated(Common.Transition.Container container)
		{
			container.stencilType = Common.Transition.StencilType.Star;
		}
	}
}
