/*
 * Builds the lunch order screen. After the base Perform it sends a view event, binds Escape to a
 * return-home confirmation, and adds the background, character, three subject areas and a home
 * button. A timed sequence then reveals each area's item 1.5 seconds apart and finally adds a next
 * button. PhaseNext swaps this container for the Arrange container. The isBackEnable flag is
 * shared by the Escape handler and the dialog callbacks, so a return home that has been accepted
 * is not started again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using ZennoVik.Tweens;
using ZennoVik.UI;
using ZennoVik.UI.Dialog;
using UnityEngine;

namespace Assemblies.LunchPlate.Subject
{
	public class Container : ZennoVik.Assemblies.Core.Container
	{
		#region Contents

		private SubjectArea subject1;
		private SubjectArea subject2;
		private SubjectArea subject3;

		#endregion

		#region Instance

		/// <summary>
		/// Assigned in Awake and never cleared here, so it points to the most recently awakened
		/// instance.
		/// </summary>
		private static Container _instance;
		public static Container instance{
			get {
				return _instance;
			}
		}

		#endregion

		public override void Awake	()
		{
			_instance = this;
		}

		
		public override void Prepare ()
		{
			base.Prepare();

			this.AddPrepareAudioItem("LunchPlate/Subject/Voice_lunch_order");
			this.AddPrepareSpriteSheet("LunchPlate/Subject/Parts01");
			this.AddPrepareSpriteSheet("LunchPlate/Subject/Parts02");
			this.AddPrepareSpriteSheet("LunchPlate/Subject/Parts03");
			this.AddPrepareSpriteSheet("LunchPlate/Subject/Parts04");
			this.AddPrepareSpriteSheet("LunchPlate/Subject/Parts05");
			this.AddPrepareSpriteSheet("LunchPlate/Subject/Parts06");
			this.AddPrepareRawImage("LunchPlate/Subject/Background");
			this.onPrepareDelegateList.Add(() => {
				return true;
			});
		}
		/// <summary>
		/// Set to false by the positive dialog button and back to true by the negative one. While
		/// it is false, Escape returns without opening a dialog.
		/// </summary>
		private bool isBackEnable = true;

		public override IEnumerator Perform ()
		{
			yield return base.StartCoroutine(base.Perform());

			Models.Common.Analytics.SendWithContents("View.Subject");

			// Backキーの処理
			Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, ConfirmBackToHome);
			Initialize();
		}

		private void Initialize()
		{
			this.Instantiate<Background>();
			
			this.Instantiate<Charactor>();

			subject1 = this.Instantiate<SubjectArea>();
			subject1.index = 1;

			subject2 = this.Instantiate<SubjectArea>();
			subject2.index = 2;

			subject3 = this.Instantiate<SubjectArea>();
			subject3.index = 3;
			this.Instantiate<global::Assemblies.Common.UI.ButtonHome>();
			// The timed reveals read the areas by list position, so the order they are added here
			// is the reveal order.
			ArrayList sbjList = new ArrayList();

			sbjList.Add(subject1);
			sbjList.Add(subject2);
			sbjList.Add(subject3);

			SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice("LunchPlate/Subject/Voice_lunch_order", true, 0f, -1f);
			// Cumulative timeline: the voice starts at 0 s, areas 1, 2 and 3 show their items at
			// 1.5, 3.0 and 4.5 s, and the next button appears at 6.0 s.
			sequence
				.InitOrLoad("Init", false)
					.Wait(1.5f)
					.Add(() => {
						((SubjectArea) sbjList[0]).ShowItem();
					})
					.Wait(1.5f)
					.Add(() => {
						((SubjectArea) sbjList[1]).ShowItem();
					})
					.Wait(1.5f)
					.Add(() => {
						((SubjectArea) sbjList[2]).ShowItem();
					})
					.Wait(1.5f)
					.Add(() => {
						this.Instantiate<ButtonNext>();
					})
				.Run();
		}

		///
		/// <method>PhaseNext</method>
		/// <summary>
		/// 次の処理へ
		/// </summary>
		public void PhaseNext ()
		{
			// Switches from this Subject container to the Arrange container through the current
			// transition root.
			TransitionRoot<global::Assemblies.Common.Transition.Container>.currentRoot.ToggleContainer<global::Assemblies.LunchPlate.Arrange.Container, global::Assemblies.LunchPlate.Subject.Container>(null, true, true);
		}

		///
		/// <method>ConfirmBackToHome</method>
		/// <summary>
		/// BackToHomeフェーズの確認処理
		/// </summary>
		/// <returns>The back to home.</returns>
		public bool ConfirmBackToHome()
		{
			// After the return home has been accepted, further Escape presses open no second
			// dialog.
			if (isBackEnable == false)
			{
				return true;
			}
			UI.ShowDialog(
				I18N.GetString("Dialog.BackToHome.Message", string.Empty, false, false),
				I18N.GetString("Dialog.BackToHome.Title", string.Empty, false, false),
				I18N.GetString("Dialog.BackToHome.ButtonPositive", string.Empty, false, false),
				I18N.GetString("Dialog.BackToHome.ButtonNegative", string.Empty, false, false),
				delegate() {
					// Only the first positive press records the Main floor, tower launch mode and
					// LunchPlate floor, then shows the download container. Any later press does
					// nothing but return true.
					if (isBackEnable == true)
					{
						isBackEnable = false;
						Models.Main.Tower.instance.selectFloorName = "Main";
						Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
						Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.LunchPlate;
						Root.currentRoot.ShowContainer<global::Assemblies.Common.Download.Container>(null);
					}
					return true;
				},
				delegate() {
					// Declining closes the dialog and leaves Escape able to open it again.
					isBackEnable = true;
					Root.currentRoot.HideContainer<global::ZennoVik.UI.Dialog.Container>();
					return true;
				},
				null,
				Color.white);
			// Returns true on every path, whether or not a dialog was shown.
			return true;
		}

		///
		/// <method>CreateRandomList</method>
		/// <summary>
		/// ランダムリスト作成
		/// </summary>
		/// <param name="aList">A list.</param>
		private void CreateRandomList(ArrayList aList)
		{
			// Shuffles aList in place: each position i swaps with a random index from i to
			// Count-1. NextDouble is below 1, so with Count 3 and i 0 the index is floor(x*3),
			// which is at most 2. An empty list leaves the loop unrun.
			System.Random rand = new System.Random();
			int max = aList.Count;
			
			for (var i = 0; i < max; i++)
			{
				var index = i + (int)(rand.NextDouble() * (max - i));
				
				var tmp = aList[index];
				aList[index] = aList[i];
				aList[i] = tmp;
			}
		}
		
	}
}
