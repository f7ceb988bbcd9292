/*
 * The preview screen button that switches to the movie list.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;
using System.Collections;
using System.Collections.Generic;

using Assemblies.Common.Transition;
using ZennoVik.Tweens;

namespace Assemblies.Movie.Preview {
	public class ButtonList : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite {
		public override void Prepare() {
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				return true;
			});
		}

		public override System.Collections.IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}

		/// <summary>
		/// Events are turned off first, so repeated presses cannot start the sequence again. A
		/// sound plays, and the button snaps to 0.8 scale and springs back to 1 over one second.
		/// Only then does Root toggle from this preview container to the movie list container.
		/// </summary>
		private void OnPointerDown(PointerEventData eventData) {
			DeactivateEventReceivable();

			sequence.InitOrLoad("PointerDownListButton").PlaySE("Common/SE_Select_01").Add(() => {
				scale = new Vector3(0.8f, 0.8f, 1);
			}).ScaleToWithWait(this, new Vector3(1, 1, 1), 1, EaseType.easeOutElastic).Add(() => {
				Root.instance.ToggleContainer<global::Assemblies.Movie.List.Container, Container>();
			}).Run();
		}
	}
}
