/*
 * Runs the subject introduction screen: it preloads three voices, waits for the subject model to
 * initialize, then builds the background, three boards, character, desk, motif and home button and
 * plays a timed narration that reveals the title, the boards one by one and finally a next button.
 * Escape is registered as a back-to-home request, which shows a confirmation dialog and, on
 * confirm, sets the tower model to relaunch the floor matching the active scene before switching
 * to the download screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZennoVik.Utilities;
using ZennoVik.Libraries;
using Analytics = Models.Common.Analytics;
using ZennoVik.UI.Dialog;
using ZennoVik.Assemblies.Core;
using Models.Common;
using Models.Main;

namespace Assemblies
{
	namespace Common
	{
		namespace Subject
		{
			public class Container : ZennoVik.Assemblies.Core.Container
			{
				#region Fields
				private Board board1;
				private Board board2;
				private Board board3;

				static Container _instance;

				/// <summary>
				/// Cleared on confirming the dialog so a second confirm or Escape can't start
				/// another return; only the dialog's negative button sets it back.
				/// </summary>
				bool isBackEnable = true;
				#endregion

				#region Attributes
				static public Container instance
				{
					get { return _instance; }
				}
				#endregion

				#region Methods
				public Container()
				{
				}

				override public void Awake()
				{
					_instance = this;
				}

				void PrepareResources()
				{
					// The same three voices that Initialize's sequence plays are queued here.
					AddPrepareAudioItem(Models.Common.Subject.instance.titleCallVoiceName);
					AddPrepareAudioItem("Common/Subject/Voice_Guide02");
					AddPrepareAudioItem("Common/Subject/Voice_Guide03");
				}

				override public void Prepare()
				{
					PrepareResources();
					base.Prepare();

					onPrepareDelegateList.Add(delegate()
					{
						// The prepare check passes only once the subject model reports it is
						// initialized.
						return Models.Common.Subject.instance.IsInitialized();
					});
				}

				override public IEnumerator Perform()
				{
					yield return StartCoroutine(base.Perform());

					Analytics.SendWithContents("View.Subject");

					Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, ConfirmBackToHome);

					Initialize();
				}

				void Initialize()
				{
					Instantiate<Background>();

					// Boards are numbered 1 to 3, not from 0.
					board1 = Instantiate<Board>();
					board1.index = 1;

					board2 = Instantiate<Board>();
					board2.index = 2;

					board3 = Instantiate<Board>();
					board3.index = 3;

					Instantiate<Chara>();
					Instantiate<Desk>();
					Instantiate<Motif>();
					Instantiate<UI.ButtonHome>();

					// Timeline: 0.5 s pause, title call (at least 1 s, then until it ends), guide
					// 2 with the Title appearing 1.5 s in; after guide 2 ends the boards appear
					// 1.5 s apart, guide 3 starts 1.5 s after the last board, and the next button
					// appears once guide 3 ends.
					sequence.InitOrLoad("Init")
						.Wait(0.50f)
						.PlayVoice(Models.Common.Subject.instance.titleCallVoiceName)
						.Wait(1.00f)
						.WaitForFinishPlayVoice()
						.PlayVoice("Common/Subject/Voice_Guide02")
						.Wait(1.50f)
						.Add(delegate()
						{
							Instantiate<Title>();

						})
						.WaitForFinishPlayVoice()
						.Add(delegate()
						{
							board1.ShowItem();

						})
						.Wait(1.50f)
						.Add(delegate()
						{
							board2.ShowItem();

						})
						.Wait(1.50f)
						.Add(delegate()
						{
							board3.ShowItem();

						})
						.Wait(1.50f)
						.PlayVoice("Common/Subject/Voice_Guide03")
						.Wait(1.00f)
						.WaitForFinishPlayVoice()
						.Add(delegate()
						{
							Instantiate<ButtonNext>();
						})
						.Run();
				}

				public void ToggleNextContainer()
				{
					Models.Common.Subject.instance.onToggleNextContainer();
				}

				public bool ConfirmBackToHome()
				{
					// While a return is already underway, Escape is ignored and no second dialog
					// opens.
					if(!isBackEnable)
						return true;

					ZennoVik.Utilities.UI.ShowDialog(
						I18N.GetString("Dialog.BackToHome.Message"),
						I18N.GetString("Dialog.BackToHome.Title"),
						I18N.GetString("Dialog.BackToHome.ButtonPositive"),
						I18N.GetString("Dialog.BackToHome.ButtonNegative"),
						delegate()
						{
							if(isBackEnable)
							{
								isBackEnable = false;

								Tower.instance.selectFloorName = "Main";
								Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;

								Scene scene = SceneManager.GetActiveScene();
								// Any other scene name leaves launchFloor as it was.
								switch(scene.name)
								{
								case "Cake":
									{
										Tower.instance.launchFloor = Models.Main.Tower.Floor.Cake;
										break;
									}
								case "Ice":
									{
										Tower.instance.launchFloor = Models.Main.Tower.Floor.Ice;
										break;
									}
								case "Cookie":
									{
										Tower.instance.launchFloor = Models.Main.Tower.Floor.CookieHouse;
										break;
									}
								}

								Root.currentRoot.ShowContainer<Download.Container>();
							}

							return true;
						},
						delegate()
						{
							isBackEnable = true;

							ZennoVik.Assemblies.Core.Root.currentRoot.HideContainer<ZennoVik.UI.Dialog.Container>();
							return true;
						},
						null,
						Color.white,
						0.7f,
						60,
						75,
						60);

					return true;
				}
				#endregion
			}
		}
	}
}
