/*
 * Builds the character-choice screen of the LunchPlate flow and records the picked character in
 * the shared LunchPlate model. Container preloads voices, six part sheets and the background, then
 * creates the background, desk, icon row and next button, and plays two guide voices before
 * setting touchable. Each CharaIcon registers itself as Container.selectedIcon on press and
 * reports its release point on pointer up. Container.SelectChara then writes the choice to the
 * model and recreates Charactor and Dish, which read that model value in Prepare, and shows
 * ButtonNext, whose tap calls PhaseNext.
 */
using ZennoVik.Assemblies.Core;
using UnityEngine;
using System.Collections;
using ZennoVik;
using ZennoVik.Tweens;
using ZennoVik.Behaviours;
using ZennoVik.Libraries;
using UnityEngine.EventSystems;

namespace Assemblies
{
	namespace LunchPlate
	{
		namespace Choice
		{
			/// <summary>
			/// Smoke burst that Container.SelectChara spawns with each newly placed character; it
			/// removes its own GameObject after playing.
			/// </summary>
			public class AppearSmoke : Particle
			{
				public AppearSmoke() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());
                    // Destruction is scheduled one second after the base Perform completes, so no
                    // caller has to clean the smoke up.
                    GameObject.Destroy(this.gameObject, 1f);
				}
			}

			public class Background : Image, IAssemblyRawImage
			{
				public Background() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());
				}
			}

			/// <summary>
			/// Button that closes the choice screen; Container.SelectChara calls Show after each
			/// accepted pick, and a tap runs a short press animation before switching phase.
			/// </summary>
			public class ButtonNext : Image, IAssemblySprite
			{
				public ButtonNext() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());
                    
                    // The handler is attached only after the base Perform has finished, so taps
                    // that land before then are not routed to OnPointerDown.
                    AddEventHandler( UnityEngine.EventSystems.EventTriggerType.PointerDown, OnPointerDown );
				}

                private void OnPointerDown( UnityEngine.EventSystems.PointerEventData eventData )
                {
                    // Clearing eventReceivable first keeps further taps from restarting NextPhase
                    // while it plays; only Show turns input back on.
                    eventReceivable = false;
                    // The button grows to 1.1 over 0.15, PhaseNext fires at the enlarged size, it
                    // shrinks back to 1 over 0.15 and then goes fully transparent.
                    sequence.InitOrLoad("NextPhase")
                            .PlaySE("Common/SE_button_01")
                            .ScaleToWithWait(this, Vector3.one * 1.1f, 0.15f)
                            .Add(delegate() { Container.instance.PhaseNext(); })
                            .ScaleToWithWait(this, Vector3.one, 0.15f)
                            .Add(delegate() { this.alpha = 0f; })
                            .Run();
                }

                /// <summary>
                /// Show and Hide set input and opacity together, so the button never accepts taps
                /// while hidden through these two methods.
                /// </summary>
                public void Show()
                {
                    eventReceivable = true;
                    alpha = 1;
                }

                public void Hide()
                {
                    eventReceivable = false;
                    alpha = 0;
                }
			}

			/// <summary>
			/// Draggable portrait for one Charactor value; IconArea assigns charactor right after
			/// creating it, and the icon reports its drop to Container.
			/// </summary>
			public class CharaIcon : Image, IAssemblySprite
			{
				protected Draggable draggable;
                public Models.LunchPlate.Enumerates.Charactor charactor;

				public CharaIcon() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					// The lambda reads charactor when the delegate runs and lower-cases the enum
					// name, so a value named Abc gives icon_abc.
					onPrepareDelegateList.Add( delegate() { imageName = "icon_{0}".Sprintf(charactor.ToString().ToLower()); return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());

                    AddEventHandler( EventTriggerType.PointerDown, OnPointerDown );
                    AddEventHandler( EventTriggerType.PointerUp, OnPointerUp );

					draggable = Draggable.AddComponentTo(this, Draggable.DragType.Both, true);
				}

                /// <summary>
                /// Marks this icon as the one being dragged and lifts its sorting order by 10 so it
                /// draws above the other icons during the drag.
                /// </summary>
                void OnPointerDown( PointerEventData eventData )
                {
                    Container.instance.selectedIcon = this;
                    this.sortingOrder += 10;
                }

                void OnPointerUp( PointerEventData eventData )
                {
                    // SelectChara must run before selectedIcon is cleared, because it reads
                    // selectedIcon to decide what was dropped; reversing these lines would turn
                    // every drop into a no-op.
                    Container.instance.SelectChara( eventData.position );
                    Container.instance.selectedIcon = null;
                    // Undoes the +10 from OnPointerDown so repeated drags do not keep raising the
                    // order.
                    this.sortingOrder -= 10;
                }
			}

			/// <summary>
			/// Large figure of the chosen character; it reads the choice from the LunchPlate model
			/// rather than from an icon, so the model must be set before it is created.
			/// </summary>
			public class Charactor : Image, IAssemblySprite
			{
                private SpriteAnimation spriteAnimation;

				public Charactor() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					// The sheet number is the enum's integer value plus one, padded to two digits:
					// value 0 gives Parts01, value 5 gives Parts06, the six sheets
					// Container.Prepare preloads. The first image is the lower-cased enum name
					// plus _01.
					onPrepareDelegateList.Add( delegate() { spriteSheetName = "LunchPlate/Choice/Parts{0:D2}".Sprintf((int)Models.LunchPlate.LunchPlate.instance.charactor + 1); imageName = "{0}_01".Sprintf(Models.LunchPlate.LunchPlate.instance.charactor.ToString().ToLower()); return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());

                    SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("LunchPlate/Choice/SE_Selection", true);

                    // Init rather than InitOrLoad starts a fresh bounce each time: two short
                    // linear scale steps that end back at 1, 1.
                    sequence.Init("bounce")
                            .ScaleToWithWait(this, 1f, 0.8f, 0.1f, EaseType.linear, LoopType.none)
                            .ScaleToWithWait(this, 1f, 1f, 0.1f, EaseType.linear, LoopType.none)
                            .Run();

                    // The animation frames use the lower-cased enum name plus an underscore as
                    // prefix, the same stem as the _01 image chosen in Prepare.
                    spriteAnimation = SpriteAnimation.AddComponentTo( this, "{0}_".Sprintf( Models.LunchPlate.LunchPlate.instance.charactor.ToString().ToLower() ), 2, true, true );
                    spriteAnimation.StartAnimation();
				}
			}

			public class Container : ZennoVik.Assemblies.Core.Container
			{
                private ButtonNext buttonNext;
                public CharaIcon selectedIcon;

                private Charactor chara;

                private Dish dish;

                public bool touchable = false;

                /// <summary>
                /// _instance is assigned in Awake, so instance is null before any Container has
                /// awoken and afterwards refers to the most recently awoken one.
                /// </summary>
                private static Container _instance;

                public static Container instance
                {
                    get
                    {
                        return _instance;
                    }
                }

                static Container() { }

                public override void Awake()
                {
                    _instance = this;
                }

				public override void Prepare()
				{
					base.Prepare();
                    // Queued here so they load before Perform: the three voices the init sequence
                    // and SelectChara play, the six sheets Charactor and Dish pick from, and the
                    // background image.
                    AddPrepareAudioItem("LunchPlate/Choice/Voice_lunch_guide01");
                    AddPrepareAudioItem("LunchPlate/Choice/Voice_lunch_friend_select");
                    AddPrepareAudioItem("LunchPlate/Choice/Voice_lunch_friend_confirm");
                    AddPrepareSpriteSheet("LunchPlate/Choice/Parts01");
                    AddPrepareSpriteSheet("LunchPlate/Choice/Parts02");
                    AddPrepareSpriteSheet("LunchPlate/Choice/Parts03");
                    AddPrepareSpriteSheet("LunchPlate/Choice/Parts04");
                    AddPrepareSpriteSheet("LunchPlate/Choice/Parts05");
                    AddPrepareSpriteSheet("LunchPlate/Choice/Parts06");
                    AddPrepareRawImage("LunchPlate/Choice/Background");
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());

                    // Only ButtonNext is kept in a field, because SelectChara has to call Show on
                    // it later.
                    this.Instantiate<Background>();
                    this.Instantiate<Desk>();
                    this.Instantiate<IconArea>();
                    buttonNext = this.Instantiate<ButtonNext>();

                    // The guide voice and the selection voice play back to back, and touchable
                    // turns true only after both finish. The sequence is named init so SelectChara
                    // can find and stop it.
                    sequence.InitOrLoad("init")
                            .PlayVoice("LunchPlate/Choice/Voice_lunch_guide01")
                            .WaitForFinishPlayVoice()
                            .PlayVoice("LunchPlate/Choice/Voice_lunch_friend_select")
                            .WaitForFinishPlayVoice()
                            .Add(delegate() { touchable = true; })
                            .Run();

                    Root.instance.keyEventManager.RegisterKeyUpEventHandler( this, KeyCode.Escape, Root.instance.ConfirmBackToHome);
				}

                public void SelectChara( Vector2 pos )
                {
                    // A drop made while the guidance is still playing stops the init sequence at
                    // once and removes it, so the guide does not resume; Exists makes later drops
                    // skip this step.
                    if( sequence.Exists("init") )
                    {
                        sequence.Load("init").StopImmediately();
                        sequence.Remove("init");
                    }

                    if( selectedIcon != null )
                    {
                        Vector2 local = Vector2.zero;
                        // The release point is mapped from screen space into this container's rect
                        // through the 2D camera. A local y above 230 clears the selection and
                        // changes nothing, e.g. a release at local (0, 300) is ignored, one at (0,
                        // 100) is accepted.
                        UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(this.rect, pos, Root.instance.camera2D, out local);
                        if( local.y > 230 )
                        {
                            selectedIcon = null;
                            return;
                        }

                        SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice("LunchPlate/Choice/Voice_lunch_friend_confirm", true);
                        // The model is updated before Charactor and Dish are created, since both
                        // read Models.LunchPlate.LunchPlate.instance.charactor in their Prepare
                        // delegates.
                        Models.LunchPlate.LunchPlate.instance.charactor = selectedIcon.charactor;
                        // The previous character and dish are destroyed first, so a second pick
                        // replaces them instead of stacking another pair on screen.
                        if( chara != null )
                        {
                            UnityEngine.GameObject.Destroy(chara.gameObject);
                        }
                        this.chara = this.Instantiate<Charactor>();
                        this.Instantiate<AppearSmoke>();
                        if( dish != null )
                        {
                            UnityEngine.GameObject.Destroy(dish.gameObject);
                        }
                        this.dish = this.Instantiate<Dish>();
                        buttonNext.Show();
                    }
                }

                /// <summary>
                /// Swaps the transition root from this container to Subject.Container; ButtonNext
                /// calls this midway through its press animation.
                /// </summary>
                public void PhaseNext()
                {
                    TransitionRoot<Common.Transition.Container>.currentRoot.ToggleContainer<Subject.Container, Container>();
                }
			}

			public class Desk : Image, IAssemblySprite
			{
				public Desk() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());
				}
			}

			/// <summary>
			/// Dish matching the current character; SelectChara destroys and recreates it on every
			/// accepted drop.
			/// </summary>
			public class Dish : Image, IAssemblySprite
			{
				public Dish() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					// Uses the same sheet rule as Charactor, integer value plus one in two digits;
					// only the sheet is chosen here, and imageName is not set.
					onPrepareDelegateList.Add( delegate() { spriteSheetName = "LunchPlate/Choice/Parts{0:D2}".Sprintf((int)Models.LunchPlate.LunchPlate.instance.charactor + 1); return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());

                    // Same two-step bounce as Charactor, started fresh with Init.
                    sequence.Init("bounce")
                            .ScaleToWithWait(this, 1f, 0.8f, 0.1f, EaseType.linear, LoopType.none)
                            .ScaleToWithWait(this, 1f, 1f, 0.1f, EaseType.linear, LoopType.none)
                            .Run();
				}
			}

			public class IconArea : Image, IAssemblySprite
			{
				public IconArea() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());

                    // Each enum value gets one icon on y 0, with x taken from its integer value,
                    // e.g. value 3 sits at -92 and value 5 at 768. Any value outside 1 to 5 keeps
                    // x at 0.
                    foreach (var chara in System.Enum.GetValues(typeof(Models.LunchPlate.Enumerates.Charactor)))
                    {
                        CharaIcon icon = this.Instantiate<CharaIcon>();
                        icon.charactor = (Models.LunchPlate.Enumerates.Charactor)chara;
                        int x = 0;
                        switch((int)chara)
                        {
                            case 1 : x = -812; break;
                            case 2 : x = -460; break;
                            case 3 : x = -92; break;
                            case 4 : x = 328; break;
                            case 5 : x = 768; break;
                        }
                        icon.position = new Vector2(x, 0);
                    }
				}
			}
		} // namespace Choice
	}
}
