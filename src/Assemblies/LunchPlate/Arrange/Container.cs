/*
 * Runs a lunch-plate arranging game in which food items are placed into slots on a plate over
 * three phases: main, large and sub. Prepare registers the audio, sprite sheets and images to
 * load. Perform builds the views, plays the opening guide voices and starts the MAIN phase.
 * SetPhase then creates the target slots for each phase, and SetItem snaps each placed item onto
 * the nearest matching slot, counting placements in putCount. When the count reaches the phase
 * maximum, the next button appears, and PhaseNext moves to the following phase or, after SUB, to
 * FinishPhase. FinishPhase compares the plate against the model's subject list, plays the answer
 * reveal and hands off to the result and ending containers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using static ZennoVik.Utilities.Sequence;
using ZennoVik.Tweens;
using Models.Main;
using Models.LunchPlate;
using Models.LunchPlate.Enumerates;

namespace Assemblies.LunchPlate.Arrange
{
	public class Container : ZennoVik.Assemblies.Core.Container
	{
		/// <summary>
		/// Set in Awake and read through the static instance getter; it is null until the first
		/// Awake.
		/// </summary>
		private static Container _instance = null;

		/// <summary>
		/// PhaseNext advances with currentPhase + 1, so the declaration order MAIN, LARGE, SUB is
		/// the play order, and SUB is the last phase.
		/// </summary>
		public enum Phase
		{
			MAIN,
			LARGE,
			SUB
		}

		private PlateImage plateImage = null;
		private IconArea iconArea = null;
		private ButtonNext buttonNext = null;
		private ParticleStarYW particleStarYW = null;
		private Phase currentPhase = Phase.MAIN;
		/// <summary>
		/// Placements needed before the next button is shown; SetPhase copies it from the matching
		/// *_MAX constant.
		/// </summary>
		private int currentPhaseMax = 0;
		/// <summary>
		/// Placements in the current phase, reset by SetPhase. In SUB a medium item counts 2 and a
		/// small item counts 1, so any full mix of the sub area adds up to SUB_MAX.
		/// </summary>
		private int putCount = 0;
		/// <summary>
		/// Number of answer boards matched in CorrectSequence, from 0 to 3; FinishPhase copies it
		/// to the model's correct field.
		/// </summary>
		private int state = 0;
		/// <summary>
		/// Left, center and right answer boards, indexed 0 to 2 by their anchors.
		/// </summary>
		private AnswerBoard[] boards = new AnswerBoard[3];
		/// <summary>
		/// Every slot created in every phase, in creation order, and nothing here removes entries.
		/// The layout is MAIN_MAX main slots, then LARGE_MAX large, then SUB_MAX/2 medium, then
		/// SUB_MAX small. SetItem computes indices from this layout, and its hit test also covers
		/// slots left from earlier phases.
		/// </summary>
		private ArrayList gridList = new ArrayList ();
		private ArrayList itemList = new ArrayList ();

		/// <summary>
		/// Set true once a phase's guide voices have finished and false in PhaseNext; this file
		/// only writes it.
		/// </summary>
		public bool touchable = false;
		/// <summary>
		/// Cleared once the player confirms leaving, so a later Escape press neither reopens the
		/// dialog nor repeats the transition.
		/// </summary>
		private bool isBackEnable = true;

		/// <summary>
		/// These counts drive both slot creation and the gridList index arithmetic in SetItem.
		/// SUB_MAX must stay even, because each medium slot sits over a pair of small slots.
		/// </summary>
		public static int MAIN_MAX = 2;
		public static int LARGE_MAX = 1;
		public static int SUB_MAX = 6;

		public static Container instance {
			get { return _instance; }
		}

		// === Lifecycle ============================================

		public override void Awake ()
		{
			_instance = this;
		}

		/// <summary>
		/// Queues the resources to load before Perform runs. The plate image is chosen by the
		/// model's character value, zero-padded, so value 3 gives plate_03. The prepare delegate
		/// reports ready at once.
		/// </summary>
		public override void Prepare ()
		{
			base.Prepare ();

			// --- Prepare Resource --------

			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_lunch_meal_guide02");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_lunch_meal_guide03");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_lunch_meal_guide04");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_lunch_main_guid");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_lunch_main_select");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_lunch_dish_select");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_lunch_select_full");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_Praise_02");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_Praise_03");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_Guide03");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_lunch_main_confirm");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_DecideBase");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_DecideBase02");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_Finish");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_lunch_finish02");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_lunch_answer");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_lunch_ending_02");
			AddPrepareAudioItem ("LunchPlate/Arrange/Voice_Guide07");
			AddPrepareSpriteSheet ("LunchPlate/Arrange/Parts01");
			AddPrepareSpriteSheet ("LunchPlate/Arrange/Parts02");
			AddPrepareRawImage ("LunchPlate/Arrange/bg_02");
			AddPrepareRawImage (string.Format("LunchPlate/Arrange/plate_{0:D2}",(int)Models.LunchPlate.LunchPlate.instance.charactor));

			// --- OnPrepare Event ---------

			onPrepareDelegateList.Add (() => {
				return true;
			});
		}

		public override IEnumerator Perform ()
		{
			yield return StartCoroutine (base.Perform ());
			// Stays empty for any character not listed, so the logged event then reads "View:".
			string charactor = string.Empty;
			switch(Models.LunchPlate.LunchPlate.instance.charactor){
				case Charactor.Kitty:
					charactor = "HelloKity";
					break;
				case Charactor.MyMelo:
					charactor = "Mymelody";
					break;
				case Charactor.Purin:
					charactor = "Pompompurin";
					break;
				case Charactor.Cinnamon:
					charactor = "Cinnamon";
					break;
				case Charactor.Ribbon:
					charactor = "Bonbonribbon";
					break;
			}
			FlurryManager.logEvent (string.Format ("View:{0}", charactor));

			// --- Instantiate Objects ---
			this.Instantiate<Background> ();
			plateImage = Instantiate<PlateImage> ();
			iconArea = Instantiate<IconArea> ();
			buttonNext = Instantiate<ButtonNext> ();
			particleStarYW = Instantiate<ParticleStarYW>();

			// --- Set Key Events --------
			Root.instance.keyEventManager.RegisterKeyUpEventHandler (this, KeyCode.Escape, ConfirmBackToHome);

			// --- Play Sequence ---
			sequence.InitOrLoad (Phase.MAIN.ToString()).
			PlayVoice("LunchPlate/Arrange/Voice_lunch_meal_guide02").WaitForFinishPlayVoice ().
			PlayVoice("LunchPlate/Arrange/Voice_lunch_meal_guide03").WaitForFinishPlayVoice ().
			PlayVoice("LunchPlate/Arrange/Voice_lunch_meal_guide04").WaitForFinishPlayVoice ().
			Add (()=>{
				touchable = true;
			}).Run ();
			// Runs straight after the sequence starts, so the MAIN slots exist while the guide
			// voices are still playing.
			SetPhase (Phase.MAIN);

		}

		/// <summary>
		/// Resets the count, creates the phase's slots and, for LARGE and SUB, plays that phase's
		/// guide voices before enabling touch; Perform plays MAIN's voices. The icon area is then
		/// switched to the phase's items.
		/// </summary>
		private void SetPhase(Phase phase){
			putCount = 0;
			currentPhase = phase;
			switch (phase) {
				case Phase.MAIN:
					currentPhaseMax = MAIN_MAX;
					for (int i = 0; i < MAIN_MAX; i++) {
						Target target = plateImage.Instantiate<Target> ();
						target.kind = "main";
						// With MAIN_MAX 2, slot 0 sits at (356, 160) and slot 1 at (356, -328).
						target.position = new Vector2 (356.0f, 160-488*i);
						// Each later slot gets a higher sorting order, so it draws above the
						// earlier ones.
						target.sortingOrder = target.sortingOrder + i;
						gridList.Add (target);
						itemList.Add (target);
					}
					break;
				case Phase.LARGE:
					currentPhaseMax = LARGE_MAX;
					for (int i = 0; i < LARGE_MAX; i++) {
						Target target = plateImage.Instantiate<Target> ();
						target.kind = "large";
						target.position = new Vector2 (-296.0f, -328.0f);
						target.sortingOrder = target.sortingOrder + i;
						gridList.Add (target);
						itemList.Add (target);
					}
					sequence.InitOrLoad(Phase.LARGE.ToString()).
					PlayVoice("LunchPlate/Arrange/Voice_lunch_main_guid").WaitForFinishPlayVoice ().
					PlayVoice("LunchPlate/Arrange/Voice_lunch_main_select").WaitForFinishPlayVoice ().
					Add (()=>{
						touchable = true;
					}).Run ();
					break;
				case Phase.SUB:
					currentPhaseMax = SUB_MAX;
					// Three medium slots along y 184, at x -76, -296 and -516 for idx 0, 1 and 2.
					for (int i = 0; i < SUB_MAX/2; i++) {
						Target target = plateImage.Instantiate<Target> ();
						target.kind = "medium";
						float x = -76f-220f*i;
						float y = 184f;
						target.position = new Vector2 (x, y);
						target.idx = i;
						target.sortingOrder = target.sortingOrder + i;
						gridList.Add (target);
						itemList.Add (target);
					}
					for (int i = 0; i < SUB_MAX ; i++) {
						Target target = plateImage.Instantiate<Target> ();
						target.kind = "small";
						// Small slots come in pairs sharing a column. For example, i 2 and 3 both
						// give x -296, and even i sits at y 296 while odd i sits at y 76. So small
						// slots 2k and 2k+1 lie above and below medium slot k.
						float x = -76f-220f*(i/2);
						float y = i % 2 == 0 ? 296f : 76f;
						target.position = new Vector2 (x, y);
						target.idx = i;
						target.sortingOrder = target.sortingOrder + i;
						gridList.Add (target);
						itemList.Add (target);
					}
					sequence.InitOrLoad(Phase.SUB.ToString()).
					PlayVoice("LunchPlate/Arrange/Voice_lunch_dish_select").WaitForFinishPlayVoice ().
					Add (()=>{
						touchable = true;
					}).Run ();
					break;
			}
			// Tells the icon area which items belong to the new phase.
			iconArea.SetPhaseItems(phase);
		}

		/// <summary>
		/// Shows every slot of the given kind, including any of that kind left from earlier phases.
		/// </summary>
		public void ShowGrid (string kind)
		{
			for (int i = 0, n = gridList.Count; i < n; ++i) {
				Target target = gridList [i] as Target;
				if (target.kind.Equals (kind)) {
					target.alpha = 1f;
				}
			}
		}

		public void HideGrid (string kind)
		{
			for (int i = 0, n = gridList.Count; i < n; ++i) {
				Target target = gridList [i] as Target;
				if (target.kind.Equals (kind)) {
					target.alpha = 0f;
				}
			}
		}

		/// <summary>
		/// Maps the touch into plate space and picks the nearest slot whose center lies within half
		/// its diagonal. It rejects misses and wrong kinds, then fills or re-skins the slot and
		/// updates putCount. Finally it plays feedback and shows or hides the next button.
		/// </summary>
		public void SetItem (Vector2 position, string kind, int id)
		{
			float dx = 0f;
			float dy = 0f;
			float dd = 0f;
			float minDist = float.MaxValue;
			Target minTarget = null;
			Vector2 touchPos = CalcTouchPos (position);
			for (int i = 0, n = gridList.Count; i < n; ++i) {
				Target target = gridList [i] as Target;
				dx = touchPos.x - target.position.x;
				dy = touchPos.y - target.position.y;
				dd = Mathf.Sqrt (dx * dx + dy * dy);

				// For example, a 200 by 150 slot has a diagonal of 250, giving a hit radius of
				// 125.
				float hitRadius = Mathf.Sqrt (target.size.x * target.size.x + target.size.y * target.size.y) / 2;
				if (dd < hitRadius && dd < minDist) {
					// In SUB, slots of the other sub kind are skipped, so a medium item dropped
					// where medium and small slots overlap can still land on the medium slot.
					if (currentPhase == Phase.SUB) {
						string pk = kind.Equals ("medium") ? "small" : "medium";
						if (target.kind.Equals (pk)) {
							continue;
						}
					}
					minDist = dd;
					minTarget = target;
				}
			}
			// -- Missed ---
			if (minTarget == null) {
				ResourceLoader.instance.PlaySE ("LunchPlate/Arrange/SE_Incorrect");
				return;
			}
			// --- Incorrect ---
			if (!minTarget.kind.Equals (kind)) {
				ResourceLoader.instance.PlaySE ("LunchPlate/Arrange/SE_Incorrect");
				ResourceLoader.instance.PlayVoice ("LunchPlate/Arrange/Voice_lunch_select_full");
				return;
			}

			// --- Sequence Stop ---
			if (sequence.Exists (currentPhase.ToString ())) {
				sequence.Load (currentPhase.ToString ()).StopImmediately ();
				sequence.Remove (currentPhase.ToString ());
			}

			// -- Generate Item ---
			if (minTarget.item == null) {
				if (currentPhase == Phase.SUB) {
					minTarget.item = plateImage.Instantiate<ItemImage> ();
					minTarget.item.position = minTarget.position;
					if (kind.Equals ("medium")) {
						// The first small slot is at index 2+1+3 = 6, so medium idx 1 covers
						// gridList 8 and 9, which are small idx 2 and 3. Each small item removed
						// subtracts 1 before the medium adds 2; two smalls replaced by a medium
						// give 2 → 0 → 2.
						Target t1 = (gridList[MAIN_MAX+LARGE_MAX+SUB_MAX/2+minTarget.idx*2] as Target);
						Target t2 = (gridList[MAIN_MAX+LARGE_MAX+SUB_MAX/2+minTarget.idx*2+1] as Target);
						if (t1.item != null) {
							Destroy (t1.item.gameObject);
							t1.item = null;
							--putCount;
						}
						if (t2.item != null) {
							Destroy (t2.item.gameObject);
							t2.item = null;
							--putCount;
						}
						putCount += 2; 
					} else {
						// Small idx 5 maps to gridList 2+1+5/2 = 5, which is medium idx 2.
						// Removing that medium subtracts its 2 before the small adds 1, so the
						// count can drop and hide the next button again.
						Target t = (gridList[MAIN_MAX+LARGE_MAX+minTarget.idx/2] as Target);
						if (t.item != null) {
							Destroy (t.item.gameObject);
							t.item = null;
							putCount -= 2;
						}
						++putCount;
					}
				} else {
					minTarget.item = plateImage.Instantiate<ItemImage> ();
					minTarget.item.position = minTarget.position;
					++putCount;
				}
				// The item takes its slot's sorting order, so overlapping items keep the slots'
				// layering.
				minTarget.item.sortingOrder = minTarget.sortingOrder;
			}

			minTarget.item.spriteSheetName = "LunchPlate/Arrange/Parts02";
			// For example, kind "small" with id 7 gives image "small_image_07".
			minTarget.item.imageName = string.Format ("{0}_image_{1:D2}", kind, id);
			minTarget.item.id = id;
			minTarget.item.kind = kind;
			minTarget.item.Show ();

			// --- Heart Effect ---
			if (Models.LunchPlate.LunchPlate.instance.subjectSelectedList.Contains (string.Format ("{0}_icon_{1:D2}", kind, id))) {
				this.Instantiate<ParticleHeart> ().transform.SetParent (minTarget.item.transform);
			} else {
				if (currentPhase == Phase.MAIN) {
					ResourceLoader.instance.PlaySE ("LunchPlate/Arrange/SE_PutLarge");
				} else {
					ResourceLoader.instance.PlaySE ("LunchPlate/Arrange/SE_PutSmall");
				}
			}

			// A praise voice plays at a count of 3 or 4 after a medium and at 3 after a small; the
			// prepared praise voices are 02 and 03.
			if (kind.Equals ("medium")) {
				if (putCount == 3 || putCount == 4) {
					ResourceLoader.instance.PlayVoice(string.Format ("LunchPlate/Arrange/Voice_Praise_{0:D2}", RandomController.Range (2, 4)));
				}
			} else if (kind.Equals ("small")) {
				if (putCount == 3) {
					ResourceLoader.instance.PlayVoice(string.Format ("LunchPlate/Arrange/Voice_Praise_{0:D2}", RandomController.Range (2, 4)));
				}
			}

			if (putCount >= currentPhaseMax) {
				if (currentPhase == Phase.MAIN) {
					ResourceLoader.instance.PlayVoice ("LunchPlate/Arrange/Voice_Guide03");
				} else if (currentPhase == Phase.LARGE) {
					ResourceLoader.instance.PlayVoice ("LunchPlate/Arrange/Voice_lunch_main_confirm");
				} else if (currentPhase == Phase.SUB) {
					ResourceLoader.instance.PlayVoice ("LunchPlate/Arrange/Voice_Guide03");
				}
				buttonNext.Show ();
			} else {
				buttonNext.Hide ();
			}

		}

		/// <summary>
		/// Converts the screen point into this container's rect through the 2D camera, then
		/// subtracts the plate's current position. The result is in the same space as
		/// Target.position, which stays aligned after the plate slides at the end of MAIN.
		/// </summary>
		private Vector2 CalcTouchPos(Vector2 position){
			Vector2 tp = Vector2.zero;
			RectTransformUtility.ScreenPointToLocalPointInRectangle (rect, position, Root.instance.camera2D, out tp);
			tp = tp - new Vector2(plateImage.position.x,plateImage.position.y);
			return tp;
		}

		/// <summary>
		/// Blocks touch, plays the decision voice for MAIN or LARGE (SUB has none), hides the icons
		/// and waits for the voice before advancing.
		/// </summary>
		public void PhaseNext(){
			touchable = false;

			sequence.InitOrLoad ("PhaseNext").
				Add (()=>{
					if (currentPhase == Phase.MAIN) {
						ResourceLoader.instance.PlayVoice ("LunchPlate/Arrange/Voice_DecideBase");
					} else if (currentPhase == Phase.LARGE) {
						ResourceLoader.instance.PlayVoice ("LunchPlate/Arrange/Voice_DecideBase02");
					}
					iconArea.Hide ();
				}).
			WaitForFinishPlayVoice ().
			Add (()=>{
				if (currentPhase != Phase.SUB) {
					if (currentPhase == Phase.MAIN) {
						// Only leaving MAIN slides the plate, to x 312 over 1.5 seconds.
						plateImage.MoveToX(312.0f,1.5f,EaseType.easeOutSine);
					}
					SetPhase (currentPhase + 1);
				} else {
					FinishPhase ();
				}
			}).
			Run ();
		}

		/// <summary>
		/// Hides the kids timer, mutes the BGM for 6 seconds, and builds one long sequence: the
		/// finish effects and voices, the dimming of items, a correct or incorrect reveal, a
		/// closing voice, and then the hand-off to results.
		/// </summary>
		private void FinishPhase(){
			// ===== Play Sequence ==============
			SingletonMonoBehaviour<Assemblies.Common.KidsTimer.Manager>.instance.SetKidsTimerShowable (false);

			sequence.InitOrLoad ("BGM").Add (() => {
				ResourceLoader.instance.GetAudioSource ("BGM").volume = 0f;
			}).Wait (6f).Add (() => {
				ResourceLoader.instance.GetAudioSource ("BGM").volume = 1f;
			}).Run ();

			SequenceContainer sc = sequence.Init ("FinishPhase").
			PlaySE (
				"LunchPlate/Arrange/SE_Finish").
			Add (() => {
				plateImage.ScaleTo (0.6f,0.6f,1f);
				plateImage.MoveTo(0f,118f,1f);
				this.Instantiate<BgFin> ();
				particleStarYW.Play();
			}). 
			Wait (1.0f).
			Add (() => {
				Fork fork = this.Instantiate<Fork> ();
				Spoon spoon = this.Instantiate<Spoon> ();
			}).
			PlayVoice (
				"LunchPlate/Arrange/Voice_Finish"
			).WaitForFinishPlayVoice ().
			PlayVoice (
				"LunchPlate/Arrange/Voice_lunch_finish02"
			).WaitForFinishPlayVoice ().
			PlayVoice (
				"LunchPlate/Arrange/Voice_lunch_answer"
			).WaitForFinishPlayVoice ().
			Add (() => {
				plateImage.MoveTo(0f,-140f,1f);
				particleStarYW.Stop();
				// Dims every placed item to 0.2 before the boards appear, so the correct effects
				// in CorrectSequence stand out.
				ItemImage[] items = plateImage.GetComponentsInChildren<ItemImage>();
				for (int i = 0, n = items.Length; i < n; ++i) {
					ItemImage item = items [i];
					item.alpha = 0.2f;
				}
			}).
			Wait (1.5f);

			// --- Correct ---
			string voiceName = string.Empty;
			// The reveal branch is chosen now, while the sequence is being built, from the items
			// already on the plate.
			if (judgeAnswer()) {
				sc = CorrectSequence (sc);
				voiceName = "LunchPlate/Arrange/Voice_lunch_ending_02";
			} else {
			// --- Incorrect ---
				sc = InCorrectSequence (sc);
				voiceName = "LunchPlate/Arrange/Voice_Guide07";
			}

			sc.
			PlayVoice (voiceName).WaitForFinishPlayVoice ();

			sc.Add (()=>{
				// Registers two callbacks with the result model. The first returns to the main
				// floor through the download container. The second restarts the lunch BGM if
				// another track or none is playing, resets the model and routes by stamp count.
				Models.Common.Result.instance.Initialize(
					null,
					default(Models.Common.Result.CorrectState),
					"LunchPlate/Common/bgm_lunchplate",
					()=>{
						Models.Main.Tower.instance.selectFloorName = "Main";
						Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
						Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.LunchPlate;
						Root.instance.ShowContainer<Assemblies.Common.Download.Container>();
					},
					()=>{
						if(!ResourceLoader.instance.IsPlaying("BGM") || !ResourceLoader.instance.GetAudioSource("BGM").clip.name.Equals("bgm_lunchplate")){
							ResourceLoader.instance.PlayBGM ("LunchPlate/Common/bgm_lunchplate");
						}

						Models.LunchPlate.LunchPlate.instance.Initialize ();
						int stampNum = DAO.Prefs.GameDataReward.GetStampNum ();
						// Stamp counts 99, 199, 299, 399 and 499 go to the download container for
						// this floor. Other counts below 500, for example 250, toggle to the
						// reward container, and 500 or more toggle to the ending container.
						switch (stampNum) {
						case 99:
						case 199:
						case 299:
						case 399:
						case 499:
							Models.Main.Tower.instance.selectFloorName = "LunchPlate";
							Root.instance.ShowContainer<Assemblies.Common.Download.Container> ();
							break;
						default:
							if (stampNum < 500) {
								ZennoVik.Assemblies.Core.TransitionRoot<Assemblies.Common.Transition.Container>.currentRoot.ToggleContainer<Assemblies.LunchPlate.Choice.Container, Assemblies.Common.Reward.Container> ();
							} else {
								ZennoVik.Assemblies.Core.TransitionRoot<Assemblies.Common.Transition.Container>.currentRoot.ToggleContainer<Assemblies.LunchPlate.Choice.Container, Assemblies.LunchPlate.Ending.Container> ();
							}
							break;
						}
					});
				DAO.Prefs.GameDataPretendLunchPlate.SetLastPlayedTime ();
				// This step runs well after each board's 1 second inner step, so state already
				// holds the final number of matches; after InCorrectSequence it stays 0.
				Models.LunchPlate.LunchPlate.instance.correct = state;
				Root.instance.ToggleContainer<Assemblies.LunchPlate.Ending.Container,Container> ();
			}).Run();
		}

		/// <summary>
		/// Returns true as soon as any placed item's "kind_icon_NN" key is in the subject list, and
		/// false when the plate is empty or nothing matches.
		/// </summary>
		private bool judgeAnswer(){
			ItemImage[] items = plateImage.GetComponentsInChildren<ItemImage>();
			for (int i = 0, n = items.Length; i < n; ++i) {
				ItemImage item = items [i];
				if (Models.LunchPlate.LunchPlate.instance.subjectSelectedList.Contains (string.Format ("{0}_icon_{1:D2}", item.kind, item.id))) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Reveals the three boards 3, 3 and 4 seconds apart. Each board shows the first entry of
		/// GetSubjectExclude for its index and starts the correct effect on matching items. One
		/// second later it marks the board and bumps state.
		/// </summary>
		private SequenceContainer CorrectSequence(SequenceContainer sc){
			// --- Correct Effect ---
			sc.Add (() => {
				boards [0] = this.Instantiate<AnswerBoard> ();
				boards [0].position = new Vector2 (220f, -48f);
				boards [0].anchor = ZennoVik.Assemblies.Core.Rect.Anchor.TopLeft;
				boards [0].pivot = ZennoVik.Assemblies.Core.Rect.Pivot.TopLeft;
				boards [0].SetAnswer (DAO.Prefs.GameDataPretendLunchPlate.GetSubjectExclude (0) [0]);
				bool isCorrect = false;
				ItemImage[] items = plateImage.GetComponentsInChildren<ItemImage>();
				for (int i = 0, n = items.Length; i < n; ++i) {
					ItemImage item = items [i];
					if (boards [0].answer.Equals (string.Format ("{0}_icon_{1:D2}", item.kind, item.id))) {
						isCorrect = true;
						item.StartCorrectEffect ();
					}
				}
				// Uses a separate sequence so the outer sequence moves on to its own wait; the 3
				// second gap outlasts this 1 second step.
				sequence.Init ("correct").Wait (1f).Add (() => {
					if (isCorrect) {
						++state;
						boards [0].SetCorrect ();
					} else {
						boards [0].SetIncorrect ();
					}
				}).Run ();
			}).Wait(3f);

			sc.Add (() => {
				boards [1] = this.Instantiate<AnswerBoard> ();
				boards [1].position = new Vector2 (0f, -48f);
				boards [1].anchor = ZennoVik.Assemblies.Core.Rect.Anchor.TopCenter;
				boards [1].pivot = ZennoVik.Assemblies.Core.Rect.Pivot.TopCenter;
				boards [1].SetAnswer (DAO.Prefs.GameDataPretendLunchPlate.GetSubjectExclude (1) [0]);
				bool isCorrect = false;
				ItemImage[] items = plateImage.GetComponentsInChildren<ItemImage>();
				for (int i = 0, n = items.Length; i < n; ++i) {
					ItemImage item = items [i];
					if (boards [1].answer.Equals (string.Format ("{0}_icon_{1:D2}", item.kind, item.id))) {
						isCorrect = true;
						item.StartCorrectEffect ();
					}
				}
				sequence.Init ("correct").Wait(1f).Add (() => {
					if (isCorrect) {
						++state;
						boards [1].SetCorrect ();
					} else {
						boards [1].SetIncorrect ();
					}
				}).Run ();
			}).Wait(3f);

			sc.Add (() => {
				boards [2] = this.Instantiate<AnswerBoard> ();
				boards [2].position = new Vector2 (-220f, -48f);
				boards [2].anchor = ZennoVik.Assemblies.Core.Rect.Anchor.TopRight;
				boards [2].pivot = ZennoVik.Assemblies.Core.Rect.Pivot.TopRight;
				boards [2].SetAnswer (DAO.Prefs.GameDataPretendLunchPlate.GetSubjectExclude (2) [0]);
				bool isCorrect = false;
				ItemImage[] items = plateImage.GetComponentsInChildren<ItemImage>();
				for (int i = 0, n = items.Length; i < n; ++i) {
					ItemImage item = items [i];
					if (boards [2].answer.Equals (string.Format ("{0}_icon_{1:D2}", item.kind, item.id))) {
						isCorrect = true;
						item.StartCorrectEffect ();
					}
				}
				sequence.Init ("correct").Wait(1f).Add (() => {
					if (isCorrect) {
						++state;
						boards [2].SetCorrect ();
					} else {
						boards [2].SetIncorrect ();
					}
				}).Run ();
			}).Wait(4f);

			return sc;
		}

		/// <summary>
		/// Shows all three boards 0.25 seconds apart without checking any items, then the blank
		/// background, the incorrect title and a sound; state is left unchanged.
		/// </summary>
		private SequenceContainer InCorrectSequence(SequenceContainer sc){
			// --- Incorrect Effect ---
			sc.Wait (3f).Add (() => {
				boards [0] = this.Instantiate<AnswerBoard> ();
				boards [0].position = new Vector2 (220f, -48f);
				boards [0].anchor = ZennoVik.Assemblies.Core.Rect.Anchor.TopLeft;
				boards [0].pivot = ZennoVik.Assemblies.Core.Rect.Pivot.TopLeft;
				boards [0].SetAnswer (DAO.Prefs.GameDataPretendLunchPlate.GetSubjectExclude (0) [0]);
			}).
			Wait(0.25f).Add (() => {
				boards [1] = this.Instantiate<AnswerBoard> ();
				boards [1].position = new Vector2 (0f, -48f);
				boards [1].anchor = ZennoVik.Assemblies.Core.Rect.Anchor.TopCenter;
				boards [1].pivot = ZennoVik.Assemblies.Core.Rect.Pivot.TopCenter;
				boards [1].SetAnswer (DAO.Prefs.GameDataPretendLunchPlate.GetSubjectExclude (1) [0]);
			}).
			Wait(0.25f).Add (() => {
				boards [2] = this.Instantiate<AnswerBoard> ();
				boards [2].position = new Vector2 (-220f, -48f);
				boards [2].anchor = ZennoVik.Assemblies.Core.Rect.Anchor.TopRight;
				boards [2].pivot = ZennoVik.Assemblies.Core.Rect.Pivot.TopRight;
				boards [2].SetAnswer (DAO.Prefs.GameDataPretendLunchPlate.GetSubjectExclude (2) [0]);
			}).Wait(1).Add (() => {
				this.Instantiate<BgBlank> ();
				this.Instantiate<AnswerTitleIncorrect> ();
			}).
			Wait(0.1f).
			PlaySE("Common/CorrectCheck/SE_IncorrectAll").Wait(1f).WaitForFinishPlaySE();

			return sc;
		}

		/// <summary>
		/// Returns true in every path and shows no dialog once leaving is under way. Confirming
		/// restores the BGM volume, which FinishPhase may have muted, and opens the download
		/// container for the main floor. Cancelling closes the dialog.
		/// </summary>
		public bool ConfirmBackToHome ()
		{
			if (!isBackEnable)
				return true;

			// --- Show Dialog ---
			UnityEngine.Color buttonColor = Color.white;
			ZennoVik.Utilities.UI.ShowDialog (
				ZennoVik.Libraries.I18N.GetString ("Dialog.BackToHome.Message"),
				ZennoVik.Libraries.I18N.GetString ("Dialog.BackToHome.Title"),
				ZennoVik.Libraries.I18N.GetString ("Dialog.BackToHome.ButtonPositive"),
				ZennoVik.Libraries.I18N.GetString ("Dialog.BackToHome.ButtonNegative"),
				() => {
					if (isBackEnable) {
						isBackEnable = false;
						SingletonMonoBehaviour<ResourceLoader>.instance.GetAudioSource("BGM").volume = 1f;
						Models.Main.Tower.instance.selectFloorName = "Main";
						Models.Main.Tower.instance.launchMode = Models.Main.Tower.LaunchMode.Tower;
						Models.Main.Tower.instance.launchFloor = Models.Main.Tower.Floor.LunchPlate;
						ZennoVik.Assemblies.Core.Root.currentRoot.ShowContainer<Assemblies.Common.Download.Container> ();
					}
					return true;
				},
				() => {
					isBackEnable = true;
					ZennoVik.Assemblies.Core.Root.currentRoot.HideContainer<ZennoVik.UI.Dialog.Container> ();
					return true;
				},
				null,
				buttonColor);
			return true;
		}
	}
}
