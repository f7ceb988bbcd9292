/*
 * Background image for the migration dialog; once the base Perform coroutine has finished, it
 * registers handlers for pointer down, up, click, drag, begin drag and end drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Common.MigrationDialog
{
	public class Background : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add (() => {
				return true;
			});
		}
		public override IEnumerator Perform()
		{
			yield return base.StartCoroutine (base.Perform ());
			// The handlers are added only after base Perform completes, and each lambda body is
			// empty, so none of these events runs code in this class.
			AddEventHandler(EventTriggerType.PointerDown, (PointerEventData eventData) => {
			});
			AddEventHandler(EventTriggerType.PointerUp, (PointerEventData eventData) => {
			});
			AddEventHandler(EventTriggerType.PointerClick, (PointerEventData eventData) => {
			});
			AddEventHandler(EventTriggerType.Drag, (PointerEventData eventData) => {
			});
			AddEventHandler(EventTriggerType.BeginDrag, (PointerEventData eventData) => {
			});
			AddEventHandler(EventTriggerType.EndDrag, (PointerEventData eventData) => {
			});
		}
	}
}
