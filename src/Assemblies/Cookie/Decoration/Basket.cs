/*
 * A basket image that reports pointer activity through flags on the shared container. Hovering
 * while an icon is selected marks the pointer as over the basket and shows the alternate sprite,
 * and leaving resets both. Pressing clears the selection, and dragging with a selection sets the
 * dragging flag. Handlers are attached only after the base Perform coroutine completes, and Hide
 * destroys the game object.
 */
using UnityEngine.EventSystems;

namespace Assemblies.Cookie.Decoration
{
	public class Basket : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
		public Basket()
		{
		}

		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(new ZennoVik.Assemblies.Base.OnPrepareDelegate(() => true));
		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			AddEventHandler(EventTriggerType.PointerEnter, new ZennoVik.Assemblies.Core.Rect.OnPointerEventDelegate(OnPointerEnter));
			AddEventHandler(EventTriggerType.PointerExit, new ZennoVik.Assemblies.Core.Rect.OnPointerEventDelegate(OnPointerExit));
			AddEventHandler(EventTriggerType.PointerDown, new ZennoVik.Assemblies.Core.Rect.OnPointerEventDelegate(OnPointerDown));
			AddEventHandler(EventTriggerType.PointerUp, new ZennoVik.Assemblies.Core.Rect.OnPointerEventDelegate(eventData => { }));
			AddEventHandler(EventTriggerType.Drag, new ZennoVik.Assemblies.Core.Rect.OnPointerEventDelegate(OnDrag));
			AddEventHandler(EventTriggerType.BeginDrag, new ZennoVik.Assemblies.Core.Rect.OnPointerEventDelegate(eventData => { }));
			AddEventHandler(EventTriggerType.EndDrag, new ZennoVik.Assemblies.Core.Rect.OnPointerEventDelegate(eventData => { }));
		}

		private void OnPointerEnter(PointerEventData eventData)
		{
			// With no icon selected, hovering changes neither the flag nor the sprite.
			if (Container.instance.nowSelectedIcon != null)
			{
				Container.instance.nowOnBascket = true;
				imageName = "basket02";
			}
		}

		private void OnPointerExit(PointerEventData eventData)
		{
			// Cleared on every exit, even if enter never set it.
			Container.instance.nowOnBascket = false;
			imageName = "basket01";
		}

		private void OnPointerDown(PointerEventData eventData)
		{
			// Once the selection is cleared, enter and drag do nothing until an icon is selected
			// again.
			Container.instance.nowSelectedIcon = null;
			imageName = "basket02";
		}

		private void OnDrag(PointerEventData eventData)
		{
			if (Container.instance.nowSelectedIcon != null)
			{
				Container.instance.isDragging = true;
			}
		}

		public void Hide()
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
