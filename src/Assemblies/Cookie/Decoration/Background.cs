/*
 * A full-size image that, once its base setup finishes, turns any drag across it into a rewind of
 * everything on the shared container. All its other pointer events are caught and ignored.
 * CompleteDecoration later turns it into a tinted finish picture, three times the container size,
 * that spins on a looping linear tween.
 */
using UnityEngine.EventSystems;

namespace Assemblies.Cookie.Decoration
{
	public class Background : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblyRawImage
	{
		public Background()
		{
		}

		public override void Prepare()
		{
			base.Prepare();
			// The added prepare check always returns true, so it sets no condition of its own.
			onPrepareDelegateList.Add(new ZennoVik.Assemblies.Base.OnPrepareDelegate(() => true));
		}

		public override System.Collections.IEnumerator Perform()
		{
			// Handlers are attached only after the base coroutine has finished.
			yield return StartCoroutine(base.Perform());
			AddEventHandler(EventTriggerType.PointerDown, new ZennoVik.Assemblies.Core.Rect.OnPointerEventDelegate(eventData => { }));
			AddEventHandler(EventTriggerType.PointerUp, new ZennoVik.Assemblies.Core.Rect.OnPointerEventDelegate(eventData => { }));
			AddEventHandler(EventTriggerType.Drag, new ZennoVik.Assemblies.Core.Rect.OnPointerEventDelegate(eventData => Container.instance.RewindAll()));
			AddEventHandler(EventTriggerType.BeginDrag, new ZennoVik.Assemblies.Core.Rect.OnPointerEventDelegate(eventData => { }));
			AddEventHandler(EventTriggerType.EndDrag, new ZennoVik.Assemblies.Core.Rect.OnPointerEventDelegate(eventData => { }));
		}

		public void CompleteDecoration()
		{
			imageName = "Common/bg_fin";
			imageSize = Container.instance.size * 3f;
			size = Container.instance.size * 3f;
			color = new UnityEngine.Color32((byte)219, (byte)242, (byte)162, byte.MaxValue);
			RotateToZ(-360f, 4f, ZennoVik.Tweens.EaseType.linear, ZennoVik.Tweens.LoopType.loop);
		}
	}
}
