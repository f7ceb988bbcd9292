/*
 * A selectable decoration item in the icon panel. Prepare picks the sprite, color or scale and a
 * placement size from the current process and index. Pressing the icon selects it in Container and
 * leaves a half-transparent ghost copy in place. Dragging raises the icon above other sprites and
 * shows the matching grids. Ending the drag restores its default depth, order, scale and sprite,
 * then clears the selection. The press, begin-drag and end-drag handlers return early until
 * Container reports the grids prepared.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using ZennoVik.Behaviours;
using Models.Cookie;
using Assemblies.Cookie;
using UnityEngine.EventSystems;

namespace Assemblies.Cookie.Decoration
{
	public class Icon :
		Image, IAssemblySprite
	{
		// Single Sprite

		protected Draggable draggable;
		/// <summary>
		/// Captured in Perform and restored when a drag ends.
		/// </summary>
		protected float defaultDepth;
		protected int defaultSortingOrder;
		protected Vector3 defaultScale;
		public int index = -1;
		protected bool hasGhost = true;
		/// <summary>
		/// Cells the item covers, in grid units; WallDeco sizes are halved, e.g. index 4 gives 0.5
		/// by 1. It stays zero for WallColor, Pillar and Roof.
		/// </summary>
		protected Vector2 _putSize;
		public Vector2 putSize
		{
			get { return _putSize; }
		}
		/// <summary>
		/// Faded copy left at the icon's spot while it is held; destroyed on pointer up or at the
		/// end of a drag.
		/// </summary>
		private Icon ghost;
		private bool _isDragging = false;
		public bool isDragging
		{
			get { return _isDragging; }
		}
		
		public override void Prepare ()
		{
			base.Prepare ();
			
			onPrepareDelegateList.Add (delegate() {
				// -1 means the index has not been assigned yet; IconPanel sets it right after
				// Instantiate.
				if (index == -1) {
					return false;
				}
				switch (Models.Cookie.Decoration.instance.nowProcess) {

				case Models.Cookie.Decoration.Process.WallColor:
					imageName = "tile";
					spriteSheetName = "Cookie/Decoration/Parts01";
					// WallColor tints a single tile sprite with COLOR_LIST[index], so index must
					// be within that list.
					color = Models.Cookie.Decoration.COLOR_LIST[index];
					break;
				
				case Models.Cookie.Decoration.Process.WindowDoor:
					// Icons start on the left-facing sprite; e.g. index 0 gives windowdoor01_left.
					imageName = "windowdoor" + (index + 1).ToString ("D2") + "_left";
					spriteSheetName = "Cookie/Decoration/Parts01";
					switch (index) {
					case 0:
					case 1:
					case 2:
					case 3:
						_putSize = new Vector2 (2, 2);
						break;
					case 4:
					case 5:
						_putSize = new Vector2 (1, 2);
						break;
					}
					break;

				case Models.Cookie.Decoration.Process.WallDeco:
					imageName = "walldeco" + (index + 1).ToString ("D2") + "_left";
					spriteSheetName = "Cookie/Decoration/Parts01";
					switch (index) {
					case 0:
					case 1:
					case 2:
					case 3:
					case 6:
					case 7:
						_putSize = new Vector2 (2, 2) * 0.5f;
						break;
					case 4:
					case 5:
						_putSize = new Vector2 (1, 2) * 0.5f;
						break;
						
					case 8:
					case 9:
						_putSize = new Vector2 (1, 1) * 0.5f;
						break;
					}
					break;

				case Models.Cookie.Decoration.Process.Pillar:
					imageName = "pillar" + (index + 1).ToString ("D2");
					spriteSheetName = "Cookie/Decoration/Parts01";
					scale *= 0.75f;
					break;

				case Models.Cookie.Decoration.Process.Roof:
					imageName = "roof" + (index + 1).ToString ("D2");
					spriteSheetName = "Cookie/Decoration/Parts01";
					scale *= 0.25f;
					break;

				case Models.Cookie.Decoration.Process.Garden:
					imageName = "gardendeco" + (index + 1).ToString ("D2");
					spriteSheetName = "Cookie/Decoration/Parts01";
					_putSize = new Vector2 (1, 1);
					break;
				}

				// Each icon's depth is raised by its index, e.g. index 5 sits 5 above the base
				// depth.
				depth += index;
				
				return true;
			});
		}
		
		public override IEnumerator Perform ()
		{
			yield return StartCoroutine (base.Perform ());

			// Taken after base.Perform, so the values include the scale and depth changes made in
			// Prepare.
			defaultDepth = depth;
			defaultSortingOrder = sortingOrder;
			defaultScale = scale;
			
			draggable = Draggable.AddComponentTo (this, Draggable.DragType.Both);
			// Offset given to Draggable: (-25, 25) by default, (0, 25) for WallDeco, zero for
			// WallDeco items 8 and 9, and (-25, 100) for Garden.
			draggable.positionAdjust = new Vector3 (-25, 25, 0);
			if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WallDeco) {
				if (index == 8 || index == 9) {
					draggable.positionAdjust = Vector3.zero;
				} else {
					draggable.positionAdjust = new Vector3 (0, 25, 0);
				}
			} else if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.Garden) {
				draggable.positionAdjust = new Vector3 (-25, 100, 0);
			}

			AddEventHandler (EventTriggerType.PointerDown, OnPointerDown);
			// A release without a drag still removes the ghost.
			AddEventHandler (EventTriggerType.PointerUp, delegate(PointerEventData eventData) {
				if (ghost != null) {
					GameObject.Destroy (ghost.gameObject);
				}
			});
			AddEventHandler (EventTriggerType.BeginDrag, OnBeginDrag);
			AddEventHandler (EventTriggerType.EndDrag, OnEndDrag);
			// A drag on an icon that is not the selected one is cancelled, so only the selected
			// icon moves.
			AddEventHandler (EventTriggerType.Drag, delegate (PointerEventData eventData) {
				if (Container.instance.nowSelectedIcon != this) {
					draggable.isActive = false;
					draggable.CancelDrag ();
				}
			});

			// Dragging stays off until OnPointerDown switches it on for this icon.
			draggable.isActive = false;
		}
		
		private void OnBeginDrag (PointerEventData eventData)
		{
			// Cleared at each drag start, so OnEndDrag only sees a basket drop set during this
			// drag.
			Container.instance.nowOnBascket = false;
			if (!Container.instance.isPreparedGridSideHalf || (Models.Cookie.Decoration.instance.nowProcess != Models.Cookie.Decoration.Process.WallColor && !Container.instance.isPreparedGridSide)) {
				return;
			}
			// Only the icon selected on pointer down may drag; any other icon's drag is cancelled.
			if (Container.instance.nowSelectedIcon != this) {
				draggable.CancelDrag ();
				return;
			}
			
			_isDragging = true;

			Container.instance.nowSelectedIcon = this;
			
			// Lifts the held icon: depth +10 and sorting order +350; e.g. a default order of 20
			// becomes 370.
			depth = defaultDepth + 10;
			sortingOrder = defaultSortingOrder + 350;
			if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WallDeco) {
				// WallDeco uses 1/0.75 (about 1.33), the inverse of the 0.75 scale that IconPanel
				// gives itself in that process.
				scale = Vector3.one / 0.75f;
			} else {
				scale = Vector3.one;
			}

			switch (Models.Cookie.Decoration.instance.nowProcess) {

			case Models.Cookie.Decoration.Process.WindowDoor:
				scale = Vector3.one;
				Container.instance.ShowGridSide (false);
				break;

			case Models.Cookie.Decoration.Process.WallDeco:
				Container.instance.ShowGridSide (false);
				break;

			case Models.Cookie.Decoration.Process.Garden:
				Container.instance.ShowGridGarden ();
				break;
			}
		}
		
		private void OnEndDrag (PointerEventData eventData)
		{
			if (!Container.instance.isPreparedGridSideHalf || (Models.Cookie.Decoration.instance.nowProcess != Models.Cookie.Decoration.Process.WallColor && !Container.instance.isPreparedGridSide)) {
				return;
			}

			draggable.isActive = false;
			_isDragging = false;
			
			// A basket drop plays the basket sound and clears Container's drag flag, which
			// Grid.OnPointerUp needs before it places anything.
			if (Container.instance.nowOnBascket) {
				SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE ("Cookie/Decoration/SE_basket");
				Container.instance.isDragging = false;
				Container.instance.nowOnBascket = false;
			}
			
			Container.instance.nowSelectedIcon = null;
			
			// Restores the left-facing sprite that Grid.OnDrag may have changed to match a cell's
			// side.
			if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WindowDoor) {
				imageName = "windowdoor" + (index + 1).ToString ("D2") + "_left";
			} else if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WallDeco) {
				imageName = "walldeco" + (index + 1).ToString ("D2") + "_left";
			}
			depth = defaultDepth;
			sortingOrder = defaultSortingOrder;
			scale = defaultScale;
			alpha = 1.0f;
			Container.instance.RewindAll ();
			
			if (ghost != null) {
				GameObject.Destroy (ghost.gameObject);
			}
		}
		
		private void OnPointerDown (PointerEventData eventData)
		{
			// WallColor needs only the half-prepared flag; other processes also need the full
			// side-grid flag, e.g. WindowDoor with only the half flag set returns here.
			if (!Container.instance.isPreparedGridSideHalf || (Models.Cookie.Decoration.instance.nowProcess != Models.Cookie.Decoration.Process.WallColor && !Container.instance.isPreparedGridSide)) {
				return;
			}
			
			draggable.isActive = true;
			
			Container.instance.nowSelectedIcon = this;

			if (hasGhost) {
				// The ghost is created on the panel, takes no events and copies the icon's look at
				// half alpha, so it marks the spot the icon came from.
				ghost = Container.instance.panel.Instantiate<Icon> ();
				ghost.position = position;
				ghost.scale = scale;
				ghost.color = color;
				ghost.eventReceivable = false;
				ghost.spriteSheetName = spriteSheetName;
				ghost.imageName = imageName;
				ghost.alpha = 0.5f;
			}
		}
		
		public void Hide ()
		{
			GameObject.Destroy (gameObject);
		}

		/// <summary>
		/// Returns the left-facing sprite name for WindowDoor and WallDeco; for other processes it
		/// returns the current imageName.
		/// </summary>
		public string GetImageNameDefault ()
		{
			if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WindowDoor) {
				return "windowdoor" + (index + 1).ToString ("D2") + "_left";
			} else if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WallDeco) {
				return "walldeco" + (index + 1).ToString ("D2") + "_left";
			}
			return imageName;
		}
	}
}
