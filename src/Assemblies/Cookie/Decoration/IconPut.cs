/*
 * A placed decoration part that takes its sprite, colour and draw order from the current
 * decoration process and its grid slot. It can only be prepared once index, putIndex and side are
 * all set. In the window/door, wall-decoration and garden processes it can be dragged again:
 * starting the drag frees its grid slot and lowers the put count, and ending the drag destroys it.
 * It also follows the container's hold-on and correct-check streams. On hold-on it records its
 * image name, and during the check it flashes if that name is a selected subject.
 */
using ZennoVik.Assemblies.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;
using ZennoVik;
using Models.Cookie;
using ZennoVik.Libraries;
using ZennoVik.Tweens;

namespace Assemblies.Cookie.Decoration
{
	public class IconPut : Icon
	{
		/// <summary>
		/// Grid slot the part occupies; -1 means unset and makes the prepare check fail.
		/// </summary>
		public int putIndex = -1;
		public Grid.Side side = Grid.Side.Unknown;

		public IconPut()
			: base()
		{
		}

		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(delegate
			{
				// Fails the prepare delegate while index, putIndex or side is still unset.
				if ((index == -1) || (putIndex == -1) || (side == Grid.Side.Unknown))
				{
					return false;
				}
				switch (Models.Cookie.Decoration.instance.nowProcess)
				{
				case Models.Cookie.Decoration.Process.WallColor:
					imageName = "tile";
					spriteSheetName = "Cookie/Decoration/Parts01";
					color = Models.Cookie.Decoration.COLOR_LIST[index];
					break;
				case Models.Cookie.Decoration.Process.WindowDoor:
					imageName = "windowdoor{0:D2}_{1}".Sprintf(index + 1, side.ToString().ToLower());
					spriteSheetName = "Cookie/Decoration/Parts01";
					// Within a run of 8 slots, the left side draws later slots on top and the
					// right side reverses that. For example, putIndex 10 adds 2 on the left but 6
					// (8 - 2) on the right, so right-side offsets run 1 to 8 and left-side offsets
					// 0 to 7.
					if (side == Grid.Side.Right)
					{
						sortingOrder += 8 - (putIndex % 8);
					}
					else
					{
						sortingOrder += putIndex % 8;
					}
					break;
				case Models.Cookie.Decoration.Process.WallDeco:
					imageName = "walldeco{0:D2}_{1}".Sprintf(index + 1, side.ToString().ToLower());
					spriteSheetName = "Cookie/Decoration/Parts01";
					if (side == Grid.Side.Right)
					{
						sortingOrder += 8 - (putIndex % 8);
					}
					else
					{
						sortingOrder += putIndex % 8;
					}
					break;
				case Models.Cookie.Decoration.Process.Garden:
					imageName = "gardendeco{0:D2}".Sprintf(index + 1);
					spriteSheetName = "Cookie/Decoration/Parts01";
					// Garden slots form two groups split at 17, each drawn highest at its centre.
					// Slots 0 to 16 peak at slot 8: slot 8 gets +108 and slot 0 gets +100. Slots
					// 17 and up peak at 26: slot 26 gets +126 and slot 17 gets +117.
					if (putIndex < 17)
					{
						sortingOrder += 108 - Mathf.Abs(8 - putIndex);
					}
					else
					{
						sortingOrder += 126 - Mathf.Abs(26 - putIndex);
					}
					break;
				}
				return true;
			}
			);
		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			hasGhost = false;

			switch (Models.Cookie.Decoration.instance.nowProcess)
			{
			case Models.Cookie.Decoration.Process.WindowDoor:
			case Models.Cookie.Decoration.Process.WallDeco:
			case Models.Cookie.Decoration.Process.Garden:
				eventReceivable = true;
				AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
				AddEventHandler(EventTriggerType.PointerUp, delegate { });
				AddEventHandler(EventTriggerType.BeginDrag, OnBeginDrag);
				AddEventHandler(EventTriggerType.EndDrag, OnEndDrag);
				// While another icon is the selected one, this icon's drag is deactivated and
				// cancelled, so only the selected icon follows the pointer.
				AddEventHandler(EventTriggerType.Drag, delegate(PointerEventData eventData)
				{
					if (Container.instance.nowSelectedIcon != this)
					{
						draggable.isActive = false;
						draggable.CancelDrag();
					}
				}
				);
				AddEventHandler(EventTriggerType.PointerEnter, delegate { });
				AddEventHandler(EventTriggerType.PointerExit, delegate { });
				break;
			case Models.Cookie.Decoration.Process.Pillar:
			case Models.Cookie.Decoration.Process.Roof:
			default:
				eventReceivable = false;
				break;
			}

			// First() reacts only to the first hold-on emission: input is switched off and the
			// mirrored image name is added once. AddTo ties each subscription's lifetime to this
			// game object.
			Container.instance.HoldOnAsObservable().First().Subscribe(delegate
			{
				eventReceivable = false;
				Container.instance.AddHoldOnPutList(GetImageNameForCorrectCheck());
			}).AddTo(gameObject);
			Container.instance.PrepareCorrectCheckAsObservable().Subscribe(delegate
			{
				AlphaTo(0.5f, 1f, EaseType.linear);
			}).AddTo(gameObject);
			Container.instance.FinishCorrectCheckAsObservable().Subscribe(delegate
			{
				FadeIn(0.5f, EaseType.linear);
			}).AddTo(gameObject);

			// The appeal stream depends on the process: window/door and wall deco listen to the
			// wall stream, garden to the garden stream, and other processes to none.
			switch (Models.Cookie.Decoration.instance.nowProcess)
			{
			case Models.Cookie.Decoration.Process.WindowDoor:
			case Models.Cookie.Decoration.Process.WallDeco:
				Container.instance.CorrectAppealWallAsObservable().Subscribe(delegate
				{
					CorrectAppeal();
				}).AddTo(gameObject);
				break;
			case Models.Cookie.Decoration.Process.Garden:
				Container.instance.CorrectAppealGardenAsObservable().Subscribe(delegate
				{
					CorrectAppeal();
				}).AddTo(gameObject);
				break;
			}
		}

		/// <summary>
		/// Only selected subjects animate. The alpha goes 1, 0.5, pause, 1, 0.5, pause, 1, then
		/// stars spawn, and after a second it settles back at 0.5.
		/// </summary>
		private void CorrectAppeal()
		{
			if (Models.Cookie.Decoration.instance.subjectSelectedList.Contains(GetImageNameForCorrectCheck()))
			{
				sequence.InitOrLoad("Appeal").
					AlphaToWithWait(this, 1f, 0.1f, EaseType.linear).
					AlphaToWithWait(this, 0.5f, 0.1f, EaseType.linear).
					Wait(0.25f).
					AlphaToWithWait(this, 1f, 0.1f, EaseType.linear).
					AlphaToWithWait(this, 0.5f, 0.1f, EaseType.linear).
					Wait(0.25f).
					AlphaToWithWait(this, 1f, 0.1f, EaseType.linear).
					Add(delegate
					{
						Instantiate<ParticleCorrectStars>();
					}).
					Wait(1f).
					AlphaToWithWait(this, 0.5f, 0.1f, EaseType.linear).
					Run();
			}
		}

		private void OnBeginDrag(PointerEventData eventData)
		{
			Container.instance.nowOnBascket = false;
			Container.instance.nowSelectedIcon = this;
			Container.instance.RewindGrid(side, putIndex);
			// Raised 250 above its default so the dragged part draws over the other parts.
			sortingOrder = defaultSortingOrder + 250;
			scale = Vector3.one;
			alpha = 0.5f;
			Container.instance.ReducePutCount();

			switch (Models.Cookie.Decoration.instance.nowProcess)
			{
			case Models.Cookie.Decoration.Process.WindowDoor:
				scale = Vector3.one;
				break;
			}
		}

		/// <summary>
		/// The part is destroyed wherever it is dropped. The basket sound and flag resets apply
		/// only when the drop is over the basket.
		/// </summary>
		private void OnEndDrag(PointerEventData eventData)
		{
			draggable.isActive = false;

			if (Container.instance.nowOnBascket)
			{
				ResourceLoader.instance.PlaySE("Cookie/Decoration/SE_basket");
				Container.instance.isDragging = false;
				Container.instance.nowOnBascket = false;
			}
			sortingOrder = defaultSortingOrder;
			scale = defaultScale;
			alpha = 1f;

			Destroy(gameObject);
		}

		private void OnPointerDown(PointerEventData eventData)
		{
			draggable.isActive = true;
			Container.instance.nowSelectedIcon = this;
		}

		/// <summary>
		/// Folds right-side names onto left-side ones so both sides compare equal:
		/// "walldeco03_right" checks as "walldeco03_left". Names without "right" are unchanged.
		/// </summary>
		public string GetImageNameForCorrectCheck()
		{
			return imageName.Replace("right", "left");
		}
	}
}
