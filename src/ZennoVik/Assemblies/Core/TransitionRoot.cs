/*
 * A Root that wraps every container toggle in a loading-screen transition shown by container type
 * T. ToggleContainer installs TransitionFadeOut as the before-toggle delay and TransitionFadeIn as
 * the after-toggle delay. Each fade starts a named sequence and returns the seconds the toggle
 * coroutine should wait, taken from the loading container's transition durations.
 */
using UnityEngine;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.UI;
using ZennoVik.UI.Dialog;
using ZennoVik.Utilities;
using ZennoVik.Libraries;

namespace ZennoVik.Assemblies.Core {
	using LoadingContainer = UI.Loading.Container;

	public class TransitionRoot<T> : Root where T : LoadingContainer {
		/// <summary>
		/// The cast throws InvalidCastException if the registered root is not a TransitionRoot of
		/// this same T.
		/// </summary>
		public static new TransitionRoot<T> currentRoot {
			get {
				return (TransitionRoot<T>)Root.currentRoot;
			}
			set {
				Root.currentRoot = value;
			}
		}

		/// <summary>
		/// The sequence hides any dialog and protects the "Common/Transition" sprite sheet when it
		/// is registered. It then shows T if absent, waits for it to exist and calls the hook,
		/// waits until it has performed, and plays its Show. The method returns without waiting for
		/// the sequence.
		/// </summary>
		public float TransitionFadeOut() {
			sequence.InitOrLoad("TransitionFadeOut").Add(() => {
				if (this.GetContainer<UI.Dialog.Container>() != null) {
					this.HideContainer<UI.Dialog.Container>();
				}
				if (ResourceInformationList.instance.Exists(ResourceInformation.ResourceType.SpriteSheet, "Common/Transition")) {
					ResourceLoader.instance.SetSpriteSheetRemoveProtectionByName("Common/Transition", true);
				}
				if (GetContainer<T>() == null) {
					this.ShowContainer<T>();
				}
			}).WaitForResult(() => {
				if (GetContainer<T>() == null) {
					return false;
				}
				OnTransitionContainerInstantiated(GetContainer<T>());
				return true;
			}).WaitForResult(() => {
				T currentTransition = GetContainer<T>();
				if (! currentTransition.performed) {
					return false;
				}
				return true;
			}).Add(() => {
				T currentTransition = GetContainer<T>();
				currentTransition.Show();
			}).Run();
			// The out duration plus a fixed 0.25 s margin becomes the delay before the toggle
			// hides the old container.
			return LoadingContainer.GetTransitionDurationOut() + 0.25f;
		}

		/// <summary>
		/// Starts T's hide animation, waits the in duration, then removes the T container. The
		/// returned in duration is how long the toggle waits after showing.
		/// </summary>
		public float TransitionFadeIn() {
			sequence.InitOrLoad("TransitionFadeIn").AddWithWait(() => {
				if (GetContainer<T>() != null) {
					T currentTransition = GetContainer<T>();
					currentTransition.Hide();
				}
				return LoadingContainer.GetTransitionDurationIn();
			}).Add(() => {
				this.HideContainer<T>();
			}).Run();
			return LoadingContainer.GetTransitionDurationIn();
		}
        
        /// <summary>
        /// Each overload goes through ToggleContainerInternal, so the fade hooks are in place
        /// before the base toggle coroutine starts.
        /// </summary>
        public void ToggleContainer(System.Type tShow, System.Type tHide, System.Action<Container> onInstantiated = null, bool removeImageOnToggle = true, bool waitForCompletePerform = true) {
			ToggleContainerInternal<Container>(tShow, tHide, onInstantiated, removeImageOnToggle, waitForCompletePerform);
		}

		public void ToggleContainer<TShow>(System.Type tShow, System.Type tHide, System.Action<TShow> onInstantiated = null, bool removeImageOnToggle = true, bool waitForCompletePerform = true) where TShow : Container {
			ToggleContainerInternal<TShow>(tShow, tHide, onInstantiated, removeImageOnToggle, waitForCompletePerform);
		}

		public void ToggleContainer<T1, T2>(System.Action<T1> onInstantiated = null, bool removeImageOnToggle = true, bool waitForCompletePerform = true) where T1 : Container where T2 : Container {
			ToggleContainerInternal<T1>(typeof(T1), typeof(T2), onInstantiated, removeImageOnToggle, waitForCompletePerform);
		}

		private void ToggleContainerInternal<TShow>(System.Type tShow, System.Type tHide, System.Action<TShow> onInstantiated = null, bool removeImageOnToggle = true, bool waitForCompletePerform = true) where TShow : Container {
			// 遷移の上書き
			onBeforeToggleContainerDelegate = TransitionFadeOut;
			onAfterToggleContainerDelegate = TransitionFadeIn;
			base.ToggleContainer<TShow>(tShow, tHide, onInstantiated, removeImageOnToggle, waitForCompletePerform);
		}

		/// <summary>
		/// Called once the fade-out sequence finds T instantiated, before waiting for it to
		/// perform; empty here.
		/// </summary>
		protected virtual void OnTransitionContainerInstantiated(T container) {
		}
    }
}
