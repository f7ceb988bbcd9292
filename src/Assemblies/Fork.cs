/*
 * Builds the parts of the LunchPlate arrange screen: a sliding panel of draggable item icons, drop
 * targets sized by kind, placed item images with feedback effects, a plate image and swaying
 * cutlery. IconArea.SetPhaseItems clears the panel, fills it with icons for the given phase and
 * slides it in. Pressing an Icon leaves a GhostItem copy at its start point and asks the scene
 * Container to show the grid for its kind. On release the drop position, kind and id go to
 * Container.SetItem. Icons, targets and items are tied together by a kind string (main, large,
 * medium or small) plus a numeric id, and image names are built from those two values.
 */
using ZennoVik.Tweens;
using ZennoVik.Assemblies.Core;
using UnityEngine;
using System.Collections;
using ZennoVik;
using Models.LunchPlate;
using ZennoVik.Behaviours;
using ZennoVik.Libraries;
using System.Collections.Generic;
using ZennoVik.Utilities;
using UnityEngine.EventSystems;

namespace Assemblies
{
	namespace LunchPlate
	{
		namespace Arrange
		{
			/// <summary>
			/// Fork sways toward -15 degrees on Z in a one-second ping-pong loop; after six seconds
			/// the sequence sets its rotation to 25 degrees.
			/// </summary>
			public class Fork : Image, IAssemblySprite
			{
				public Fork() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());

                    sequence.InitOrLoad("init")
                	        .RotateToZ(this, -15f, 1f, EaseType.linear, LoopType.pingPong)
                            .Wait(6f)
                            .Add(delegate() { rotation = new UnityEngine.Vector3(0f, 0f, 25f); })
                            .Run();
				}
			}

			/// <summary>
			/// Copy of an Icon left at the pick-up point; Icon sets its image, position and scale
			/// directly right after creating it.
			/// </summary>
			public class GhostItem : Image, IAssemblySprite
			{
				public GhostItem() : base () {}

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
			/// Draggable item icon in the panel; IconArea assigns id and kind right after creating
			/// it.
			/// </summary>
			public class Icon : Image, IAssemblySprite
			{
				protected Draggable draggable;

				public int id;
				public string kind;
				/// <summary>
				/// Holds a value only from pointer down until a release transfers it, which
				/// destroys the ghost and resets this field to null.
				/// </summary>
				private GhostItem ghost;
				public Icon() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					// The lambda reads kind and id when it runs, e.g. kind main and id 3 give
					// main_icon_03.
					onPrepareDelegateList.Add( delegate() { imageName = "{0}_icon_{1:D2}".Sprintf(kind, id); return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());

                    AddEventHandler( EventTriggerType.PointerDown, OnPointerDown );
                    AddEventHandler( EventTriggerType.PointerUp, OnPointerUp );

					draggable = Draggable.AddComponentTo(this, Draggable.DragType.Both, true);
				}

                void OnPointerDown( PointerEventData eventData )
                {
                    // On press the ghost keeps the icon sprite at the start point, while the
                    // dragged icon switches to the _image_ sprite at half opacity on sorting order
                    // 20.
                    InstantiateGhostItem(eventData);
                    imageName = "{0}_image_{1:D2}".Sprintf(kind, id);
                    sortingOrder = 20;
                    alpha = 0.5f;
                    Container.instance.ShowGrid(kind);
                }

                void OnPointerUp( PointerEventData eventData )
                {
                    // Skips the transfer when no ghost exists, e.g. a release that had no matching
                    // press.
                    if( ghost != null )
                    {
                        TransferDidGhostItem(eventData.position);
                    }

                    // HideGrid runs on every release, with or without a ghost, so the grid shown
                    // on press is cleared even when nothing was transferred.
                    Container.instance.HideGrid(kind);
                }

                void InstantiateGhostItem( PointerEventData eventData )
                {
                    // The ghost is created under the same parent as the icon, so copying position
                    // and scale puts it exactly where the icon sat when pressed.
                    ghost = GetParent().Instantiate<GhostItem>();
                    ghost.position = this.position;
                    ghost.imageName = "{0}_icon_{1:D2}".Sprintf(kind, id);
                    ghost.scale = this.scale;
                }

                void TransferDidGhostItem( Vector2 position )
                {
                    // SetItem receives the release point in screen coordinates together with this
                    // icon's kind and id.
                    Container.instance.SetItem( position, kind, id );
                    GameObject.Destroy( ghost.gameObject );
                    ghost = null;

                    imageName = "{0}_icon_{1:D2}".Sprintf(kind, id);
                    // The icon goes back to its _icon_ sprite at full opacity, with sorting order
                    // 15, below the 20 used while dragging.
                    sortingOrder = 15;
                    alpha = 1f;
                }
			}

			public class IconArea : Image, IAssemblySprite
			{
				public IconArea() : base () {}

                /// <summary>
                /// Icons per kind. Ids run from 1 to the count and feed the image names, so
                /// MAIN_COUNT 10 requests main_icon_01 to main_icon_10.
                /// </summary>
                private static int MAIN_COUNT = 10;

                private static int LARGE_COUNT = 4;

                private static int MIDDLE_COUNT = 6;

                private static int SMALL_COUNT = 9;

				public override void Prepare()
				{
					base.Prepare();
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());
				}

                public void SetPhaseItems( Container.Phase phase )
                {
                    // After 0.5 the old icons are cleared and the panel is refilled for the phase,
                    // then one more second passes before Show slides it in. Any phase other than
                    // MAIN, LARGE or SUB leaves the panel empty.
                    sequence.InitOrLoad("SetItem")
                            .Wait(0.5f)
                            .Add(delegate()
                            {
                                // Unity defers Destroy to the end of the frame, so this loop
                                // visits every child, and the old icons remain alongside the new
                                // ones until that frame ends.
                                foreach( Transform child in this.gameObject.transform )
                                {
                                    UnityEngine.GameObject.Destroy( child.gameObject );
                                }

                                switch( phase )
                                {
                                    case Container.Phase.MAIN :
                                        SetMainItems();
                                        break;

                                    case Container.Phase.LARGE :
                                        SetLargeItems();
                                        break;

                                    case Container.Phase.SUB :
                                        SetSubItems();
                                        break;
                                }
                            })
                            .Wait(1)
                            .Add(delegate() { Show(); })
                            .Run();
                }
                
                private void SetMainItems()
                {
                    for( int i = 0; i < MAIN_COUNT; i++ )
                    {
                        Icon icon = this.Instantiate<Icon>();
                        icon.id = i + 1;
                        icon.kind = "main";
                        
                        // Two columns at x -125 and 125, rows 245 apart starting at y 480: i 0
                        // sits at (-125, 480), i 1 at (125, 480), i 9 at (125, -500).
                        float x = (i % 2 != 0 ? 125 : -125);
                        float y = 480 - 245 * ( i/2 ) ;
                        icon.position = new Vector2( x, y );
                    }
                }

                private void SetLargeItems()
                {
                    for( int i = 0; i < LARGE_COUNT; i++ )
                    {
                        Icon icon = this.Instantiate<Icon>();
                        icon.id = i + 1;
                        icon.kind = "large";
                        
                        float x = 0;
                        // One column at x 0, stepping 300 down: y is 480, 180, -120 and -420.
                        float y = 480 - 300 * i ;
                        icon.position = new Vector2( x, y );
                    }
                }

                private void SetSubItems()
                {
                    for( int i = 0; i < MIDDLE_COUNT; i++ )
                    {
                        Icon icon = this.Instantiate<Icon>();
                        icon.id = i + 1;
                        icon.kind = "medium";
                        
                        float x;
                        // Medium icons fill three columns at x -170, 0 and 170, with rows at y 480
                        // and 200, so i 4 lands at (0, 200).
                        if( (i % 3) == 0 )
                        {
                            x = -170;
                        }
                        else if( (i % 3) == 1 ) 
                        {
                            x = 0;
                        }
                        else
                        {
                            x = 170;
                        }
                        float y = 480 - 280 * ( i / 3 ) ;
                        icon.position = new Vector2( x, y );
                    }

                    // Small icons keep the same three columns in rows 200 apart from y -100,
                    // ending at i 8 on (170, -500); their ids also restart at 1, giving
                    // small_icon_01 up to small_icon_09.
                    for( int i = 0; i < SMALL_COUNT; i++ )
                    {
                        Icon icon = this.Instantiate<Icon>();
                        icon.id = i + 1;
                        icon.kind = "small";
                        
                        float x;
                        if( (i % 3) == 0 )
                        {
                            x = -170;
                        }
                        else if( (i % 3) == 1 ) 
                        {
                            x = 0;
                        }
                        else
                        {
                            x = 170;
                        }
                        float y = -100 - 200 * ( i / 3 ) ;
                        icon.position = new Vector2( x, y );
                    }
                }

                public void Show()
                {
                    // Show brings the panel to x 0 with a bounce over 0.5, and Hide slides it left
                    // by its own width over 0.25.
                    this.MoveToX( 0f, 0.5f, EaseType.easeOutBounce );
                }

                public void Hide()
                {
                    this.MoveToX( -size.x, 0.25f, EaseType.easeOutSine );
                }
			}

			public class ItemImage : Image, IAssemblySprite
			{
                public string kind;
                public int id;

                public ItemImage() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());
				}

                public void Show()
                {
                    // Init restarts the bounce each call: two short scale steps ending at 1, 1.
                    this.sequence.Init("bounce")
                                 .ScaleToWithWait(this, 1.1f, 0.9f, 0.1f, EaseType.linear, LoopType.none)
                                 .ScaleToWithWait(this, 1f, 1f, 0.1f, EaseType.linear, LoopType.none)
                                 .Run();
                }

                public void StartCorrectEffect()
                {
                    // Three fade-ins and two fade-outs of 0.1 each, so the image blinks and ends
                    // visible. One second later a ParticleHeart is created as its child, and after
                    // one more second the image drops to 0.2 alpha.
                    this.sequence.Init("blink")
                                 .FadeInWithWait(this, 0.1f, EaseType.linear, LoopType.none)
                                 .FadeOutWithWait(this, 0.1f, EaseType.linear, LoopType.none)
                                 .FadeInWithWait(this, 0.1f, EaseType.linear, LoopType.none)
                                 .FadeOutWithWait(this, 0.1f, EaseType.linear, LoopType.none)
                                 .FadeInWithWait(this, 0.1f, EaseType.linear, LoopType.none)
                                 .Wait(1f)
                                 .Add(delegate() { this.Instantiate<ParticleHeart>(); })
                                 .Wait(1f)
                                 .Add(delegate() { alpha = 0.2f; })
                                 .Run();
                }
			}

			public class ParticleCorrectStar : Particle
			{
				public ParticleCorrectStar() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());

                    // Destruction is scheduled 1.05 after the base Perform finishes.
                    GameObject.Destroy(this.gameObject, 1.05f);
				}
			}

			public class ParticleHeart : Particle
			{
				public ParticleHeart() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());

                    // Plays the correct sound on start and destroys itself three seconds later.
                    sequence.InitOrLoad("Init")
                            .Add(delegate() { SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("LunchPlate/Arrange/SE_Correct", true); })
                            .Wait(3)
                            .Add(delegate() { GameObject.Destroy(this.gameObject); })
                            .Run();
				}
			}

			public class ParticleStarYW : Particle
			{
				public ParticleStarYW() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());
                    
                    // Stopped right after setup, so the effect stays idle until a caller invokes
                    // Play.
                    Stop();
				}

				public void Play()
				{
					uParticle.Play();
				}

				public void Stop()
				{
					uParticle.Stop();
				}
			}
			public class PlateImage : Image, IAssemblyRawImage
			{
				public PlateImage() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					// The plate number is the enum's integer value itself, two digits, with
					// nothing added: value 2 gives LunchPlate/Arrange/plate_02.
					onPrepareDelegateList.Add( delegate() { imageName = "LunchPlate/Arrange/plate_{0:D2}".Sprintf((int)Models.LunchPlate.LunchPlate.instance.charactor); return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());
				}
			}

			public class Spoon : Image, IAssemblySprite
			{
				public Spoon() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());

                    // Spoon mirrors Fork: it sways toward 15 degrees and is set to -25 degrees
                    // after six seconds.
                    sequence.InitOrLoad("init")
                	        .RotateToZ(this, 15f, 1f, EaseType.linear, LoopType.pingPong)
                            .Wait(6f)
                            .Add(delegate() { rotation = new UnityEngine.Vector3(0f, 0f, -25f); })
                            .Run();
				}
			}

			public class Target : Image, IAssemblySprite
			{
                public string kind;
                public ItemImage item;
                public int idx;

				public Target() : base () {}

				public override void Prepare()
				{
					base.Prepare();
					onPrepareDelegateList.Add( delegate() { return true; } );
				}

				public override IEnumerator Perform()
				{
                    yield return StartCoroutine(base.Perform());

                    // Size and imageSize follow kind: main and large are 660 by 500, medium is 220
                    // by 440, small is 220 by 220. Any other kind keeps the sizes from the base
                    // class, so kind must be set before Perform runs.
                    switch(kind)
                    {
                    	case "main" :
                        case "large" :
                            this.size = new Vector2(660, 500);
                            this.imageSize = new Vector2(660, 500);
                            break;

                        case "medium" :
                            this.size = new Vector2(220, 440);
                            this.imageSize = new Vector2(220, 440);
                            break;

                        case "small" :
                            this.size = new Vector2(220, 220);
                            this.imageSize = new Vector2(220, 220);
                            break;
                    }
				}
			}
		} // namespace Arrange
	}
}
