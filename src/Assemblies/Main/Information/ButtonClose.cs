/*
 * Close button for the information screen. Once performed, a pointer down asks the Information
 * Container singleton to fade out and hide.
 */
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Main.Information
{
	public class ButtonClose : Image, IAssemblySprite
	{
		public override void Prepare ()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(() => {
				return true;
			});
		}
		public override IEnumerator Perform ()
		{
			yield return base.StartCoroutine(base.Perform());

			this.AddEventHandler(EventTriggerType.PointerDown, this.OnPointerDown);
		}

		private void OnPointerDown(PointerEventData eventData)
		{
			// Uses Hide's default 0.25 s delay before the fade.
			Container.instance.Hide();
		}
	}
}
