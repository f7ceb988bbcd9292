/*
 * Close button for an AppLink panel. Preparation fails until parent is set. Each tap plays a
 * sound, springs the button from 0.8 back to full scale over 0.5 seconds, and then destroys the
 * parent's GameObject.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.UI.CommonLinks;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Main.Tower
{
	public class ButtonCloseInformation : Image, IAssemblySprite
	{
		/// <summary>
		/// Checked for null during preparation; its GameObject is destroyed when the tap sequence
		/// ends.
		/// </summary>
		public ZennoVik.UI.CommonLinks.AppLink parent;
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				if (parent == null)
				{
					return false;
				}
				return true;
			});
		}

		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// This handler neither checks nor sets the container's shared event lock.
			AddEventHandler(EventTriggerType.PointerDown, (PointerEventData eventData) => {
				sequence
					.InitOrLoad("PointerDownButton")
					.PlaySE("Common/SE_Select_01")
					.Add(() =>
					{
						scale = new Vector3(0.8f, 0.8f, 1f);
					})
					.ScaleToWithWait(this, new Vector3(1, 1, 1), 0.5f, EaseType.easeOutElastic, LoopType.none)
					.Add(() =>
					{
						MonoBehaviour.Destroy(parent.gameObject);
					})
					.Run();
			});
		}
	}
}
