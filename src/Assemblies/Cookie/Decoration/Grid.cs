/*
 * One placement cell on the left wall, the right wall or the garden. Prepare needs side and index,
 * then picks the sprite and offsets depth by index. While an icon is dragged over the cell, OnDrag
 * switches the icon's sprite to match the side and asks Container to check the spot. On pointer up
 * the cell places the decoration through Container if the check passes, or plays an error sound if
 * it fails. Put, Rewind and RewindColor hold the cell's occupied state and highlight color.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using Models.Cookie;
using Assemblies.Cookie;
using UnityEngine.EventSystems;

namespace Assemblies.Cookie.Decoration
{
	public class Grid :
		Image, IAssemblySprite
	{
		// Single Sprite
		
		public Side side = Side.Unknown;
		public enum Side {
			Left,
			Right,
			Garden,
			Unknown
		};
		public int index = -1;

		/// <summary>
		/// True once a decoration really occupies the cell; only Rewind clears it.
		/// </summary>
		private bool _isPut = false;
		public bool isPut
		{
			get { return _isPut; }
		}
		
		public override void Prepare ()
		{
			base.Prepare ();
			
			onPrepareDelegateList.Add (delegate() {
				// Both fields are required; e.g. side Left with index 3 gives sprite grid_left and
				// raises depth by 3.
				if (index == -1 || side == Side.Unknown) {
					return false;
				}

				imageName = "grid_" + side.ToString ().ToLower ();

				depth += index;
				
				return true;
			});
		}
		
		public override IEnumerator Perform ()
		{
			yield return StartCoroutine (base.Perform ());

			AddEventHandler (EventTriggerType.PointerDown, OnPointerDown);
			AddEventHandler (EventTriggerType.PointerUp, OnPointerUp);
			AddEventHandler (EventTriggerType.Drag, OnDrag);
		}

		private void OnPointerDown (PointerEventData eventData)
		{
		}

		private void OnPointerUp (PointerEventData eventData)
		{
			// Acts only after a drag, so a plain tap on the grid does nothing; the drag flag is
			// cleared before placement is tried.
			if (Container.instance.nowSelectedIcon != null && Container.instance.isDragging) {
				Container.instance.isDragging = false;
				switch (Models.Cookie.Decoration.instance.nowProcess) {

				case Models.Cookie.Decoration.Process.WindowDoor:
				case Models.Cookie.Decoration.Process.WallDeco:
				case Models.Cookie.Decoration.Process.Garden:
					if (Container.instance.CheckPut (side, index)) {
						Container.instance.CreatePutDeco (position, side, index);
					} else {
						SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE ("Cookie/Decoration/SE_NG");
					}
					break;
				}

				// The selection is cleared whether or not placement succeeded.
				Container.instance.nowSelectedIcon = null;
			}
		}

		private void OnDrag (PointerEventData eventData)
		{
			if (Container.instance.nowSelectedIcon != null && Container.instance.nowSelectedIcon.isDragging) {
				// Marks a drag in progress, which makes Put tint cells blue as a preview instead
				// of committing them.
				Container.instance.isDragging = true;
				switch (Models.Cookie.Decoration.instance.nowProcess) {
				case Models.Cookie.Decoration.Process.WindowDoor:
				case Models.Cookie.Decoration.Process.WallDeco:
				case Models.Cookie.Decoration.Process.Garden:
					// The dragged icon's sprite follows this cell's side; e.g. WallDeco icon index
					// 2 over a Right cell becomes walldeco03_right. Garden icons keep their
					// sprite.
					if (side == Side.Right) {
						if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WindowDoor) {
							Container.instance.nowSelectedIcon.imageName = "windowdoor" + (Container.instance.nowSelectedIcon.index + 1).ToString ("D2") + "_" + side.ToString ().ToLower ();
						} else if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WallDeco) {
							Container.instance.nowSelectedIcon.imageName = "walldeco" + (Container.instance.nowSelectedIcon.index + 1).ToString ("D2") + "_" + side.ToString ().ToLower ();
						}
					} else {
						if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WindowDoor) {
							Container.instance.nowSelectedIcon.imageName = "windowdoor" + (Container.instance.nowSelectedIcon.index + 1).ToString ("D2") + "_" + side.ToString ().ToLower ();
						} else if (Models.Cookie.Decoration.instance.nowProcess == Models.Cookie.Decoration.Process.WallDeco) {
							Container.instance.nowSelectedIcon.imageName = "walldeco" + (Container.instance.nowSelectedIcon.index + 1).ToString ("D2") + "_" + side.ToString ().ToLower ();
						}
					}
					// The result is not used during the drag; only pointer up acts on it.
					Container.instance.CheckPut (side, index);
					break;
				}
			}
		}

		public void Put (bool forceRed = false)
		{
			// forceRed only colors the cell red and leaves _isPut as it was. Otherwise the cell is
			// committed as occupied (red) only when no drag is in progress, and during a drag it
			// is tinted blue.
			if (forceRed) {
				color = Color.red;
			} else {
				if (!Container.instance.isDragging) {
					_isPut = true;
					color = Color.red;
				} else {
					color = Color.blue;
				}
			}
		}
		
		public void Rewind ()
		{
			_isPut = false;
			color = Color.white;
		}
		
		/// <summary>
		/// Clears preview tints only; occupied cells stay red.
		/// </summary>
		public void RewindColor ()
		{
			if (!_isPut) {
				color = Color.white;
			}
		}
		
		public void Hide ()
		{
			alpha = 0.0f;
		}
		
		/// <summary>
		/// Receiving events is switched on only when eventFlag is true, and nothing here switches
		/// it off.
		/// </summary>
		public void Show (bool eventFlag = false)
		{
			alpha = 1.0f;
			if (eventFlag) {
				eventReceivable = true;
			}
		}
	}
}
