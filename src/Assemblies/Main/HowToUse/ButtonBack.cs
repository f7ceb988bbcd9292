/*
 * Back button for the how-to-use screen. Show fades it in over 0.5 s and only then enables input.
 * A press plays a sound, springs the scale from 0.8 back to 1 over one second, and then dispatches
 * an Escape key-up.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Libraries;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Main.HowToUse
{
	public class ButtonBack : Image, IAssemblySprite
	{
		public override void Prepare ()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				return true;
			});
		}
		public override IEnumerator Perform ()
		{
			yield return base.StartCoroutine(base.Perform());

			AddEventHandler(EventTriggerType.PointerDown, this.onPointerDown);
		}
		
		public void Show()
		{
			this.sequence
			.InitOrLoad("ShowBackButton", false)
				.FadeInWithWait(this, 0.5f)
				.Add(() => {
					this.ActivateEventReceivable();
				})
				.Run();
		}

		private void onPointerDown(PointerEventData eventData)
		{
			this.sequence
			.InitOrLoad("PointerDownBackButton", false)
				.PlaySE("Common/SE_Select_02")
				.Add(() => {
					// The instant shrink gives the elastic ease a start point to spring back from.
					this.scale = new Vector3(0.8f, 0.8f, 1f);
				})
				.ScaleToWithWait(this, new Vector3(1f, 1f, 0.5f), 1f, EaseType.easeOutElastic)
				.Add(() => {
					// Sends the press down the Escape path, so it triggers the same handlers as
					// the back key.
					Root.instance.keyEventManager.DispatchKeyUpEvent(KeyCode.Escape);
				})
				.Run();
		}
		
	}
}
