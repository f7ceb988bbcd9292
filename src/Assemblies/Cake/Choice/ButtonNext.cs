/*
 * Sprite button that moves the choice screen on. Once the base performance finishes it listens for
 * pointer-down, and a press plays a click sound, pulses the scale and calls Container.PhaseNext.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Cake.Choice
{
	public class ButtonNext : global::ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
	{
		public override void Prepare ()
		{
			base.Prepare ();
			this.onPrepareDelegateList.Add(() =>
				{
					return true;
				});
		}
		
		public override System.Collections.IEnumerator Perform ()
		{
			yield return base.StartCoroutine (base.Perform ());
			this.AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}

		private void OnPointerDown(PointerEventData eventData)
		{
			eventReceivable = false;
			// Scales to 1.1x over 0.15 s, calls PhaseNext only after that waiting step, then
			// returns to 1x over another 0.15 s.
			sequence.InitOrLoad ("ToggleNextContainer")
				.PlaySE("Common/SE_button_01")
				.ScaleToWithWait (this, Vector3.one * 1.1f, 0.15f, EaseType.linear)
				.Add (() => {
					Container.instance.PhaseNext ();
				})
				.ScaleToWithWait (this, Vector3.one, 0.15f, EaseType.linear)
					.Run ();
		}
	}
}
