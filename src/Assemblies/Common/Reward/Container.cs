/*
 * Controls the reward screen and exposes itself as a static instance that its child pieces call
 * back into. Perform starts the main BGM if it is not already playing, registers Escape and
 * creates the reward root, then branches on the reward model. With a stamp, it creates the present
 * root and later waits for the stamp to be assigned and performed before showing it. Without a
 * stamp, it enables the normal reward and adds a home button. ProcessEnd later creates the end and
 * replay buttons, and their taps are forwarded to the result model.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using ZennoVik.UI.Dialog;
using Models.Main;
using Game = ZennoVik.Utilities.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UniRx;

namespace Assemblies.Common.Reward
{
	public class Container : ZennoVik.Assemblies.Core.Container
	{
		private Stamp _stamp;
		public Stamp stamp
		{
			set { if (_stamp != value) { _stamp = value; } }
			get { return _stamp; }
		}

		private PresentRoot presentRoot;
		private ButtonEnd buttonEnd;
		private ButtonReplay buttonReplay;
		private Common.UI.ButtonHome buttonHome;

		public ReactiveProperty<bool> rpRewardNormalEnabled = new ReactiveProperty<bool>(false);
		public ReactiveProperty<bool> rpRewardSpecialEnabled = new ReactiveProperty<bool>(false);
		public ReactiveProperty<bool> rpShowRewardSpecialMovie = new ReactiveProperty<bool>(false);

		/// <summary>
		/// Set in Awake, so callers of instance reach the most recently awakened container.
		/// </summary>
		private static Container _instance;
		public static Container instance { get { return _instance; } }
		private static TransitionRoot<Transition.Container> currentRoot { get { return TransitionRoot<Transition.Container>.currentRoot; } }

		public override void Awake()
		{
			_instance = this;
		}

		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(delegate
			{
				return true;
			});
			didPerformDelegateList.Add(OnPerform);
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			if (!SingletonMonoBehaviour<ResourceLoader>.instance.IsPlaying("Main/Common/BGM_Main"))
			{
				SingletonMonoBehaviour<ResourceLoader>.instance.PlayBGM("Main/Common/BGM_Main");
			}
			currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, ConfirmBackToHome);

			Instantiate<RewardRoot>();
			if (Models.Common.Reward.instance.isGetStamp)
			{
				Models.Common.Analytics.SendWithContents("View.Stamp");
				presentRoot = Instantiate<PresentRoot>();
			}
			else
			{
				rpRewardNormalEnabled.Value = true;
				buttonHome = Instantiate<Common.UI.ButtonHome>();
			}
		}

		private void OnPerform()
		{
			// The sequence holds at WaitForResult until stamp is assigned and has performed, so
			// stamp.Show is reached only with a stamp set.
			if (Models.Common.Reward.instance.isGetStamp)
			{
				sequence
					.InitOrLoad("ShowStampAnimation")
					.WaitForResult(() => null != stamp && stamp.performed) // the boxes make the stamp after this container has performed
					.Add(delegate
						{
							stamp.Show();
						})
					.Run();
			}
		}

		/// <summary>
		/// presentRoot is assigned only on the stamp branch of Perform, so this method and the two
		/// box methods below rely on that branch having run.
		/// </summary>
		public void HidePresentLayer()
		{
			presentRoot.Hide();
		}

		public void HideBoxes(int excludeIndex)
		{
			presentRoot.HideBoxes(excludeIndex);
		}

		public void ShowBoxes()
		{
			presentRoot.ShowBoxes();
		}

		/// <summary>
		/// Resets the reward model, then shows the purchase dialog. One callback shows a review
		/// prompt, and either outcome of that prompt leads to ShowButtons. The other callback adds
		/// a home button and lets the kids timer show.
		/// </summary>
		public void ProcessEnd()
		{
			Models.Common.Reward.instance.Initialize(false);
			var referrer = Models.Common.Analytics.Referrer.Reward;
			Common.Utilities.UI.ShowPurchaseDialogIfNotPurchased(
				delegate
				{
					Game.Review.Show(() => ShowButtons(), () => ShowButtons(), new Color?(Color.white), 0.7f);
				},
				delegate
				{ 
					Instantiate<Common.UI.ButtonHome>();
					SingletonMonoBehaviour<Common.KidsTimer.Manager>.instance.SetKidsTimerShowable(true);
				},
				true,
				referrer);
		}

		private void ShowButtons()
		{
			buttonEnd = Instantiate<ButtonEnd>();
			buttonReplay = Instantiate<ButtonReplay>();
			SingletonMonoBehaviour<Common.KidsTimer.Manager>.instance.SetKidsTimerShowable(true);
		}

		/// <summary>
		/// buttonEnd and buttonReplay are set only by ShowButtons, so this needs ShowButtons to
		/// have run first.
		/// </summary>
		public void DeactivateButtons()
		{
			buttonEnd.eventReceivable = false;
			buttonReplay.eventReceivable = false;
		}

		public void OnTapButtonEnd()
		{
			Models.Common.Result.instance.onTapButtonEnd();
		}

		public void OnTapButtonReplay()
		{
			Models.Common.Result.instance.onTapButtonReplay();
		}

		public void ShowGetItemLabel()
		{
			Instantiate<RewardLabelGetItem>();
		}

		/// <summary>
		/// Escape handler that always returns true. With back disabled it does nothing. With a home
		/// button present it goes home directly; otherwise it asks through a confirmation dialog.
		/// </summary>
		public bool ConfirmBackToHome()
		{
			if (!isBackEnable) { return true; }
			if (buttonHome != null)
			{
				BackToHome();
				return true;
			}
			var titleColor = new Color?(Color.white);
			var message = I18N.GetString("Dialog.BackToHome.Message");
			var title = I18N.GetString("Dialog.BackToHome.Title");
			var positiveButtonText = I18N.GetString("Dialog.BackToHome.ButtonPositive");
			var negativeButtonText = I18N.GetString("Dialog.BackToHome.ButtonNegative");
			var positiveDelegate = new ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate(() =>
			{
				// isBackEnable is cleared on the first positive tap, so repeated taps and later
				// Escape presses do nothing; nothing in this class sets it back to true.
				if (isBackEnable)
				{
					isBackEnable = false;
					Tower.instance.selectFloorName = "Main";
					Tower.instance.launchMode = Tower.LaunchMode.Tower;
					var scene = SceneManager.GetActiveScene();
					// The floor to return to depends on the active scene.
					switch (scene.name)
					{
						// Only the Main scene toggles away from this container. The floor scenes
						// set their matching floor and call ShowContainer instead; for example,
						// Cake sets launchFloor to Cake.
						case "Main":
							Tower.instance.launchFloor = Tower.Floor.Movie;
							currentRoot.ToggleContainer<Assemblies.Common.Download.Container, Container>();
							break;
						case "Cake":
							Tower.instance.launchFloor = Tower.Floor.Cake;
							currentRoot.ShowContainer<Assemblies.Common.Download.Container>();
							break;
						case "Ice":
							Tower.instance.launchFloor = Tower.Floor.Ice;
							currentRoot.ShowContainer<Assemblies.Common.Download.Container>();
							break;
						case "Cookie":
							Tower.instance.launchFloor = Tower.Floor.CookieHouse;
							currentRoot.ShowContainer<Assemblies.Common.Download.Container>();
							break;
						case "LunchPlate":
							Tower.instance.launchFloor = Tower.Floor.LunchPlate;
							currentRoot.ShowContainer<Assemblies.Common.Download.Container>();
							break;
						// For any other scene name, only the tower mode and floor name set above
						// change.
						default:
							break;
					}
				}
				return true;
			});
			var negativeDelegate = new ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate(() =>
			{
				currentRoot.HideContainer<ZennoVik.UI.Dialog.Container>();
				return true;
			});
			Game.ShowDialog(message, title, positiveButtonText, negativeButtonText, positiveDelegate, negativeDelegate, null, titleColor, 0.7f, 60, 75, 60);
			return true;
		}

		private bool isBackEnable = true;

		/// <summary>
		/// Used when the home button exists: it skips the dialog and toggles straight to the tower
		/// container on the Movie floor.
		/// </summary>
		private void BackToHome()
		{
			Tower.instance.launchMode = Tower.LaunchMode.Tower;
			Tower.instance.launchFloor = Tower.Floor.Movie;
			currentRoot.ToggleContainer<Main.Tower.Container, Container>();
		}
	}
}
