/*
 * Shelf image that, when pressed, plays the paging sound and slides the Container instance to the
 * right. The press handler is registered in Prepare, so it is in place before Perform runs.
 */
namespace Assemblies.Common.NewArrivalShelf
{
	using System.Collections;
	using System.Collections.Generic;
	using ZennoVik;
	using ZennoVik.Assemblies;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	using ZennoVik.Tweens;
	using UnityEngine;
	using UnityEngine.EventSystems;

	public class ItemShelf : Image, IAssemblySprite
	{
		#region valvovel.assemblies.sprite implements
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(() => {
				return true;
			});

            AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}
		#endregion

		#region valvovel.assemblies implements
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
		#endregion

		#region private functions
		private void OnPointerDown(PointerEventData eventData)
		{
			// Input is switched off while the 1 s wait after the slide runs, so a fast second
			// press cannot start another slide before the first one ends. The last step switches
			// input back on.
			this.eventReceivable = false;
			this.sequence.Init("PointerDown")
				.Add(() => {
                    SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Common/NewArrivalShelf/SE_PagingShelf", true);

					Container.instance.SlideRight();
				})
				.Wait(1f)
				.Add(() => {
					this.eventReceivable = true;
				})
				.Run();
		}
		#endregion

		#region private properties
		private Vector2 startPos;
		#endregion
	}
}
