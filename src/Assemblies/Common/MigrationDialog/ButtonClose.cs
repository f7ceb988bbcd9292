/*
 * Close button image whose pointer-down handler closes the dialog, reaching Container through the
 * static instance that Container.Awake sets.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Common.MigrationDialog
{
	public class ButtonClose : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(() => {
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return base.StartCoroutine(base.Perform());
			// The handler runs on pointer down, so closing starts on press rather than on release
			// or click.
			AddEventHandler (EventTriggerType.PointerDown, OnPointerDown);
		}

		private void OnPointerDown(PointerEventData eventData){
			Container.instance.CloseDialog ();
		}
	}
}
