/*
 * Runs the cake decoration game screen, from loading its assets to handing off to the result
 * screen. Prepare queues voices and sprite sheets, and Perform builds the scene parts. The
 * draggable DecoIcon, DecoPlate and DecoSide pieces report drops through the static instance to
 * SetDecoTop, SetDecoPlate and SetDecoSide, which show the next button once a drop is accepted.
 * SetNextPhase walks phase from Top through Plate and Side to Finish. At Finish, FinishPhase
 * builds one timed sequence that reveals the answer boards, counts correct boards into state and
 * passes it to the result model. Awake must run before any piece reads instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assemblies.Common.Result;
using Assemblies.Cake.Decoration;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Behaviours;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using static ZennoVik.Utilities.Sequence;
using Rect = ZennoVik.Assemblies.Core.Rect;

namespace Assemblies.Cake.Decoration
{
	public class Container : ZennoVik.Assemblies.Core.Container
	{
		
		/// <summary>
		/// Number of decorated holes at which SetDecoTop shows the next button; because the check
		/// is &gt;=, any count of 12 or more keeps showing it.
		/// </summary>
		private const int DECO_COUNT = 12;
		
		private Background					background;
		private TurnTable					turnTable;
		private CakeBase					cakeBase;
		private IconAreaLeft				iconAreaLeft;
		private IconAreaRight				iconAreaRight;
		private ButtonNext					buttonNext;
		/// <summary>
		/// Set by DecoIcon on pointer down and read by SetDecoTop for the praise check, which then
		/// clears it after every drop.
		/// </summary>
		public	DecoIcon					selectDeco;
		private ParticleStarYW				particleStarYW;
		/// <summary>
		/// Slots 0, 1 and 2 hold the boards for GetSubjectExclude(0), (1) and (2), placed top-left,
		/// middle-left and bottom-left.
		/// </summary>
		private AnswerBoard[] 				boards = new AnswerBoard[3];
		private AnswerTitle					title;
		
		/// <summary>
		/// Starts at Top, the enum's first value, and only SetNextPhase moves it.
		/// </summary>
		private DecoPhase					phase;
		/// <summary>
		/// Starts at its default value and gains one for each board CorrectSequence judges correct,
		/// so three correct boards add three before it goes to the result model.
		/// </summary>
		private Models.Common.Result.CorrectState state;
		
		/// <summary>
		/// Declared order is the play order, since SetNextPhase advances with ++.
		/// </summary>
		private enum DecoPhase {
			Top,
			Plate,
			Side,
			Finish
		}
		
		// static
		
		private static Container			_instance;
		
		/// <summary>
		/// Returns the Container whose Awake ran last; the deco pieces reach the SetDeco methods
		/// and selectDeco through it.
		/// </summary>
		public static Container				instance { get { return _instance; } }

		// 必ず実装する関数
		
		public override void Awake()
		{
			_instance = this;
		}
		
		public override void Prepare()
		{
			base.Prepare();
			
			AddPrepareAudioItem("Cake/Decoration/Voice_Guide01");
			AddPrepareAudioItem("Cake/Decoration/Voice_Guide02");
			AddPrepareAudioItem("Cake/Decoration/Voice_Guide03");
			AddPrepareAudioItem("Cake/Decoration/Voice_Confirm");
			AddPrepareAudioItem("Cake/Decoration/Voice_Finish");
			AddPrepareAudioItem("Cake/Decoration/Voice_Answer01");
			AddPrepareAudioItem("Cake/Decoration/Voice_Answer02");
			
			AddPrepareSpriteSheet("Cake/Decoration/Parts01");
			AddPrepareSpriteSheet("Cake/Decoration/Parts02");
			AddPrepareSpriteSheet("Cake/Decoration/Parts03");
			AddPrepareSpriteSheet("Cake/Decoration/Parts04");
			AddPrepareSpriteSheet("Cake/Decoration/Parts05");
			AddPrepareSpriteSheet("Cake/Decoration/Parts06");
			AddPrepareSpriteSheet("Cake/Decoration/Parts07");
			
			AddPrepareSpriteSheet("Common/Praise/Parts01");
			
			// Adds a prepare step that returns true with no further work.
			onPrepareDelegateList.Add(delegate() {
				return true;
			});
		}
		
		public override IEnumerator Perform()
		{
			// Base Perform completes before any scene part is built.
			yield return StartCoroutine(base.Perform());
			
			// Escape asks for confirmation before going home; the handler is registered under this
			// container.
			Root.instance.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, Root.instance.ConfirmBackToHome);
			
			// SE/VOICE
			
			ResourceLoader.instance.PlayVoice("Cake/Decoration/Voice_Guide01", true);
			
			// BACKGROUND
			
			background = Instantiate<Background>();
			
			// TURNTABLE
			
			turnTable = Instantiate<TurnTable>();
			
			// CAKEBASE
			
			cakeBase = Instantiate<CakeBase>();
			
			// ICONAREA_LEFT
			
			iconAreaLeft = Instantiate<IconAreaLeft>();
			iconAreaLeft.Initialize();
			
			// ICONAREA_RIGHT
			
			iconAreaRight = Instantiate<IconAreaRight>();
			iconAreaRight.Initialize();
			
			// NEXTBUTTON
			
			buttonNext = Instantiate<ButtonNext>();
			
			// PARTICLE
			
			particleStarYW = Instantiate<ParticleStarYW>();
		}
		
		/// <summary>
		/// Moves phase one step forward and runs the setup for the phase reached; Top has no case
		/// because phase starts there and ++ never returns to it.
		/// </summary>
		public void SetNextPhase()
		{
			// Toggle Phase
			
			phase++;
			
			switch(phase) {
				case DecoPhase.Plate:
					ResourceLoader.instance.PlayVoice("Cake/Decoration/Voice_Guide02", true);
					// Plate stage: the hole is removed from the cake and the right icon area
					// hidden, leaving plate choices on the left.
					cakeBase.RemoveHole();
					iconAreaRight.Hide();
					iconAreaLeft.InitPlate();
					break;
					
				case DecoPhase.Side:
					ResourceLoader.instance.PlayVoice("Cake/Decoration/Voice_Guide03", true);
					iconAreaLeft.InitSide();
					break;
				
				case DecoPhase.Finish:
					iconAreaLeft.Remove();
					FinishPhase();
					break;
			}
		}
		
		/// <summary>
		/// Handles a top-decoration drop at the release point. A praise badge appears only when
		/// cakeBase accepts the drop and the dragged icon's name, such as icon_item_a_03, is in the
		/// subject list; selectDeco is cleared either way.
		/// </summary>
		public void SetDecoTop(Vector2 position)
		{
			if(cakeBase.SetDecoTop(position)) {
				if(Models.Cake.Cake.instance.subjectSelectedList.Contains(selectDeco.imageName)) {
					Instantiate<Assemblies.Common.Praise.PraiseBadge>();
				}
			}
			
			selectDeco = null;
			
			// Counted after every drop, accepted or not, so the next button appears once 12 holes
			// are decorated.
			if(cakeBase.CountDecoratedHole() >= DECO_COUNT) {
				buttonNext.Show();
			}
		}
		
		/// <summary>
		/// Plate drop: the subject name comes from the index, so index 3 checks icon_plate_03; any
		/// accepted plate shows the next button, praised or not.
		/// </summary>
		public void SetDecoPlate(int index, Vector2 position)
		{
			if(cakeBase.SetDecoPlate(index, position)) {
				if(Models.Cake.Cake.instance.subjectSelectedList.Contains(StringExtension.Sprintf("icon_plate_{0:D2}", index))) {
					Instantiate<Assemblies.Common.Praise.PraiseBadge>();
				}
				
				buttonNext.Show();
			}
		}
		
		/// <summary>
		/// Side drop: an accepted placement only shows the next button, with no subject check.
		/// </summary>
		public void SetDecoSide(int index, Vector2 position)
		{
			if(cakeBase.SetDecoSide(index, position)) {
				buttonNext.Show();
			}
		}
		
		/// <summary>
		/// Hides the kids timer, then builds one sequence. The background becomes a spinning finish
		/// image, the turntable is removed, and stars and the finish voice play. The answer title
		/// bounces in, then holes and decorations dim to 0.2 alpha while the cake slides 300 to the
		/// right. The chosen reveal and the result hand-off are appended before Run starts it.
		/// </summary>
		private void FinishPhase()
		{
			Assemblies.Common.KidsTimer.Manager.instance.SetKidsTimerShowable(false);
			
			SequenceContainer sc = sequence.Init("FinishPhase")
				.Add(() => {
					background.imageName = "Common/bg_fin";
					background.color = new Color32(255, 217, 229, 255);
					background.scale = new Vector3(1.75f, 1.75f, 1f);
					// -360 degrees over 10 s with a loop gives one full turn every 10 seconds,
					// repeated.
					background.RotateByZ(-360, 10f, EaseType.linear, LoopType.loop);
					
					Destroy(turnTable.gameObject);
					particleStarYW.Play();
				})
				
				.PlayVoice("Cake/Decoration/Voice_Finish")
				.Wait(5f)
				.PlayVoice("Cake/Decoration/Voice_Answer01")
				.Add(() => {
					title = Instantiate<AnswerTitle>();
					title.MoveTo(0f, 0f, 1f, EaseType.easeOutBounce, LoopType.none);
				})
				.Wait(2f)
				
				.PlaySE("Cake/Decoration/SE_HideAllDecoration")
				.Add(() => {
					particleStarYW.Stop();
					// The title leaves upward to y 1500 over 0.75 s while the cake slides aside.
					title.MoveTo(0f, 1500f, 0.75f, EaseType.linear, LoopType.none);
					cakeBase.MoveBy(300f, 0f, 1f, EaseType.linear, LoopType.none);
					
					foreach(TargetHole hole in cakeBase.GetComponentsInChildren<TargetHole>()) {
						hole.alpha = 0.2f;
					}
					foreach(DecoImage deco in cakeBase.GetComponentsInChildren<DecoImage>()) {
						deco.alpha = 0.2f;
					}
				})
				.Wait(1.5f);
			
			// judgeAnswer runs now, while the sequence is being built and before any step has run,
			// so it sees the cake as it stood at the end of the side phase.
			if(judgeAnswer()) {
				sc = CorrectSequence(sc);
			} else {
				sc = InCorrectSequence(sc);
			}
			
			// Final step, reached after the chosen reveal: it sets up the result model and
			// switches to the result container.
			sc.Add(() => {
					List<Models.Common.Result.Chara> charaList = new List<Models.Common.Result.Chara> {
						Models.Common.Result.Chara.Hellokitty,
						Models.Common.Result.Chara.Cinnamon,
						Models.Common.Result.Chara.Kuromi,
						Models.Common.Result.Chara.Keroppi,
						Models.Common.Result.Chara.Badtzmaru,
						Models.Common.Result.Chara.Mysweetpiano,
						Models.Common.Result.Chara.Pompompurin,
						Models.Common.Result.Chara.Kiki,
						Models.Common.Result.Chara.Lala
					};
					
					// Shuffled on every play, so the result screen gets the characters in a new
					// random order.
					charaList.Shuffle();
					
					Models.Common.Result.instance.Initialize(
						charaList,
						state, 
						"Cake/Common/bgm_cake", 
						delegate() { 
							Models.Main.Tower.instance.selectFloorName = "Main";
							Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
							Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.Cake;
							Root.instance.ShowContainer<Assemblies.Common.Download.Container>(); 
						}, 
						delegate() { 
							// Restarts the cake BGM only when the BGM channel is idle or playing
							// another clip, so a bgm_cake that is already running is left alone.
							if(!ResourceLoader.instance.IsPlaying("BGM") || ResourceLoader.instance.GetAudioSource("BGM").clip.name != "bgm_cake") {
								ResourceLoader.instance.PlayBGM("Cake/Common/bgm_cake");
							}
							
							Models.Cake.Cake.instance.Initialize();
							
							// Stamp counts of 99, 199, 299, 399 and 499 go to the download
							// container with the cake floor selected. Any other count below 500
							// goes to the reward screen, and 500 or more goes to the result
							// screen. For example, 150 goes to reward, 299 to download and 620 to
							// result.
							switch (DAO.Prefs.GameDataReward.GetStampNum()){
								case 99:
								case 199:
								case 299:
								case 399:
								case 499:
									Models.Main.Tower.instance.selectFloorName = "Cake";
									Root.instance.ShowContainer<Assemblies.Common.Download.Container>();
									break;
								default :
									if(DAO.Prefs.GameDataReward.GetStampNum() < 500){
										TransitionRoot<Assemblies.Common.Transition.Container>.currentRoot.ToggleContainer<Assemblies.Common.Subject.Container, Assemblies.Common.Reward.Container>();
									} else {
										TransitionRoot<Assemblies.Common.Transition.Container>.currentRoot.ToggleContainer<Assemblies.Common.Subject.Container, Assemblies.Common.Result.Container>();
									}
								break;
							}
						}
					);
					
					// Records the play time before switching away from this container.
					DAO.Prefs.GameDataPretendCakeShop.SetLastPlayedTime();
					Root.instance.ToggleContainer<Assemblies.Common.Result.Container, Container>();
				})
			.Run();
		}
		
		/// <summary>
		/// Returns true on the first TargetHole or DecoImage under cakeBase whose image name, with
		/// an icon_ prefix, is in the subject list. A DecoImage that DecoIcon named item_a_02 is
		/// checked as icon_a_02's full form icon_item_a_02, the name of that icon itself. Returns
		/// false when nothing matches, including when there are no children.
		/// </summary>
		private bool judgeAnswer()
		{
			foreach(TargetHole hole in cakeBase.GetComponentsInChildren<TargetHole>()) {
				if(Models.Cake.Cake.instance.subjectSelectedList.Contains(StringExtension.Sprintf("icon_{0}", hole.imageName))) {
					return true;
				}
			}
			
			foreach(DecoImage deco in cakeBase.GetComponentsInChildren<DecoImage>()) {
				if(Models.Cake.Cake.instance.subjectSelectedList.Contains(StringExtension.Sprintf("icon_{0}", deco.imageName))) {
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Appends three board reveals 3 s apart, then the closing voice. Each reveal starts its
		/// own short sequence alongside the outer one: it places a board and makes every matching
		/// item blink. One second later it marks the board correct, adding one to state, or
		/// incorrect.
		/// </summary>
		private SequenceContainer CorrectSequence(SequenceContainer sc)
		{
			sc
			
			.Add(()=>{
				SequenceContainer SC0 = sequence.Init("correct");
				
				boards[0] = Instantiate<AnswerBoard>();
				boards[0].position = new Vector2(100f, -50f);
				boards[0].anchor = Rect.Anchor.TopLeft;
				boards[0].pivot = Rect.Pivot.TopLeft;
				boards[0].SetAnswer(DAO.Prefs.GameDataPretendCakeShop.GetSubjectExclude(0)[0]);
				
				// True if at least one item matches; every matching item blinks, but the board
				// counts only once.
				bool isCorrect = false;
				foreach(TargetHole hole in cakeBase.GetComponentsInChildren<TargetHole>()) {
					if(StringExtension.Sprintf("icon_{0}", hole.imageName).Equals(boards[0].answer)) {
						isCorrect = true;				
						hole.StartCorrectEffect();
					}
				}
				SC0.Wait(1f)
				
				.Add(()=>{
					if(isCorrect) {
						state++;
						boards[0].SetCorrect();
					} else {
						boards[0].SetIncorrect();
					}
				}).Run();
			})
			.Wait(3f)
			
			.Add(()=>{
				SequenceContainer SC1 = sequence.Init("correct");
				
				boards[1] = Instantiate<AnswerBoard>();
				boards[1].position = new Vector2(100f, 0f);
				boards[1].anchor = Rect.Anchor.MiddleLeft;
				boards[1].pivot = Rect.Pivot.MiddleLeft;
				boards[1].SetAnswer(DAO.Prefs.GameDataPretendCakeShop.GetSubjectExclude(1)[0]);
				
				bool isCorrect = false;
				foreach(TargetHole hole in cakeBase.GetComponentsInChildren<TargetHole>()) {
					if(StringExtension.Sprintf("icon_{0}", hole.imageName).Equals(boards[1].answer)) {
						isCorrect = true;				
						hole.StartCorrectEffect();
					}
				}
				SC1.Wait(1f)
				
				.Add(()=>{
					if(isCorrect) {
						state++;
						boards[1].SetCorrect();
					} else {
						boards[1].SetIncorrect();
					}
				}).Run();
			})
			.Wait(3f)
			
			.Add(()=>{
				SequenceContainer SC2 = sequence.Init("correct");
				
				boards[2] = Instantiate<AnswerBoard>();
				boards[2].position = new Vector2(100f, 50f);
				boards[2].anchor = Rect.Anchor.BottomLeft;
				boards[2].pivot = Rect.Pivot.BottomLeft;
				boards[2].SetAnswer(DAO.Prefs.GameDataPretendCakeShop.GetSubjectExclude(2)[0]);
				
				bool isCorrect = false;
				// The third board checks DecoImage children, where boards 0 and 1 check TargetHole
				// children.
				foreach(DecoImage hole in cakeBase.GetComponentsInChildren<DecoImage>()) {
					if(StringExtension.Sprintf("icon_{0}", hole.imageName).Equals(boards[2].answer)) {
						isCorrect = true;
						hole.StartCorrectEffect();
					}
				}
				SC2.Wait(1f)
				
				.Add(()=>{
					if(isCorrect) {
						state++;
						boards[2].SetCorrect();
					} else {
						boards[2].SetIncorrect();
					}
				}).Run();
			})
			.Wait(4f)
			
			.PlayVoice("Cake/Decoration/Voice_Answer02")
			.WaitForFinishPlayVoice();
			
			return sc;
		}
		
		/// <summary>
		/// Shows the three boards 0.25 s apart without checking any item, then the incorrect title
		/// with its sound and two voices; state keeps its value. Each audio step waits at least 1 s
		/// and then for playback to finish.
		/// </summary>
		private SequenceContainer InCorrectSequence(SequenceContainer sc)
		{
			sc.Wait(3f)
				.Add(()=>{
					boards[0] = Instantiate<AnswerBoard>();
					boards[0].position = new Vector2(100f, -50f);
					boards[0].anchor = Rect.Anchor.TopLeft;
					boards[0].pivot = Rect.Pivot.TopLeft;
					boards[0].SetAnswer(DAO.Prefs.GameDataPretendCakeShop.GetSubjectExclude(0)[0]);
				})
				.Wait(0.25f)
				.Add(()=>{
					boards[1] = Instantiate<AnswerBoard>();
					boards[1].position = new Vector2(100f, 0f);
					boards[1].anchor = Rect.Anchor.MiddleLeft;
					boards[1].pivot = Rect.Pivot.MiddleLeft;
					boards[1].SetAnswer(DAO.Prefs.GameDataPretendCakeShop.GetSubjectExclude(1)[0]);
				})
				.Wait(0.25f)
				.Add(()=>{
					boards[2] = Instantiate<AnswerBoard>();
					boards[2].position = new Vector2(100f, 50f);
					boards[2].anchor = Rect.Anchor.BottomLeft;
					boards[2].pivot = Rect.Pivot.BottomLeft;
					boards[2].SetAnswer(DAO.Prefs.GameDataPretendCakeShop.GetSubjectExclude(2)[0]);
				})
			
				.Wait(1f)
				.Add(()=>{Instantiate<AnswerTitleIncorrect>();})
				.Wait(0.1f).PlaySE("Common/CorrectCheck/SE_IncorrectAll").Wait(1f).WaitForFinishPlaySE()
				.PlayVoice("Common/CorrectCheck/VO_IncorrectAll_01").Wait(1f).WaitForFinishPlayVoice()
				.PlayVoice("Common/CorrectCheck/VO_IncorrectAll_02").Wait(1f).WaitForFinishPlayVoice()
			;
			
			return sc;
		}
	}
}
