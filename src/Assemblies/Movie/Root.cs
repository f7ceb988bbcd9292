/*
 * Acts as the root for the movie screen. On Awake it registers itself as the static instance and
 * current root, sets the loading transition durations and turns off multi-touch. Perform stops the
 * background music after the base Perform completes and then shows the list container. A reactive
 * flag tracks full-screen movie playback and feeds two filtered observables, one for start and one
 * for finish. ConfirmBackToHome opens a three-button dialog whose first action sets the tower
 * model's floor name, launch mode and launch floor, then shows the download container. Any
 * transition container it creates gets the Ribbon stencil.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using UniRx;
using ZennoVik;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using ZennoVik.Assemblies.Core;
using Models.Common;

namespace Assemblies.Movie {
	public class Root : TransitionRoot<Assemblies.Common.Transition.Container>
	{
		private static Root _instance;
		/// <summary>
		/// Backs moviePlaying. UniRx ReactiveProperty pushes its current value to each new
		/// subscriber, so a Finish subscriber added while nothing is playing receives false at
		/// once.
		/// </summary>
		private ReactiveProperty<bool> _rpMoviePlaying = new ReactiveProperty<bool>(false);
		public static int MAX_TRIAL_WATCHABLE = 16;
		/// <summary>
		/// Sized from MAX_TRIAL_WATCHABLE when each instance is built, so changing the static
		/// afterwards does not resize an existing array.
		/// </summary>
		public string[] trialWatchableList = new string[MAX_TRIAL_WATCHABLE];		

		public bool moviePlaying
		{
			get { return _rpMoviePlaying.Value; }
			set
			{
				if (_rpMoviePlaying.Value != value)
				{
					_rpMoviePlaying.Value = value;
				}
			}
		}
		
		public static Root instance { get { return _instance; } }
	
		/// <summary>
		/// Polls the key event manager once per frame.
		/// </summary>
		public void Update() {
			keyEventManager.InvokeKeyEvent();
		}
		
		public override void Awake() {
			base.Awake();
			
			_instance = this;
			Root.currentRoot = this;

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

			ResourceLoader.instance.StopBGM();
			
			ShowContainer<List.Container>();
		}
		
		public System.IObservable<bool> OnFullScreenMoviePlayStart()
		{
			return _rpMoviePlaying.Where(x => x);
		}
		
		public System.IObservable<bool> OnFullScreenMoviePlayFinish()
		{
			return _rpMoviePlaying.Where(x => !x);
		}
		
		/// <summary>
		/// Cleared on the first confirmed return to home. After that, ConfirmBackToHome returns
		/// true without opening a dialog, and repeated taps on the first button cannot show the
		/// download container twice.
		/// </summary>
		private bool isBackEnable = true;
		public bool ConfirmBackToHome()
		{
			if (!isBackEnable) return true;
			
			string title = I18N.GetString("Dialog.BackToHome.Title");
			Color? color = Color.white;
			string message = I18N.GetString("Dialog.BackToHome.Message");
			string buttonPositive = title;
			string buttonNegative = I18N.GetString("Dialog.BackToHome.ButtonPositive");
			string buttonNegative2 = I18N.GetString("Dialog.BackToHome.ButtonNegative");
			
			UI.ShowDialog(
				message,
				buttonPositive
				,buttonNegative
				,buttonNegative2
				,() =>
				{
					if (isBackEnable)
					{
						isBackEnable = false;
						
						Models.Main.Tower.instance.selectFloorName = "Main";
						Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
						Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.Movie;
						
						ZennoVik.Assemblies.Core.Root.currentRoot.ShowContainer<Assemblies.Common.Download.Container>();
					}
					
					return true;
				}
				,() =>
				{
					ZennoVik.Assemblies.Core.Root.currentRoot.HideContainer<ZennoVik.UI.Dialog.Container>();
					
					return true;
				}
				,null
				,color
				,0.7f
				,60
				,75
				,60
			);
			
			return true;
		}

		protected override void OnTransitionContainerInstantiated (Assemblies.Common.Transition.Container container)
		{
			container.stencilType = Assemblies.Common.Transition.StencilType.Ribbon;
		}
	}	
}
