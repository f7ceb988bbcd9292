/*
 * Tappable item picture whose id is set by Container; a pointer down passes that id to
 * Container.instance.MoveContents to launch the matching content.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Common.MigrationDialog
{
	public class ItemImage : Image, IAssemblySprite
	{
		public int id;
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
			// The handler is registered only after base Perform has finished.
			AddEventHandler (EventTriggerType.PointerDown, OnPointerDown);
		}

		private void OnPointerDown(PointerEventData eventData){
			Container.instance.MoveContents (id);
		}
	}
}
