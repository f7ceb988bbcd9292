/*
 * Offers a top decoration in the palette, with both of its image names built from kind and index.
 * A press spawns a DecoImage copy in the parent at the icon's position and scale, named
 * item_{kind}_{NN}, and records this icon as Container.selectDeco. A release passes the release
 * point to Container.SetDecoTop and destroys the copy. A release with no copy does nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik;
using ZennoVik.Behaviours;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;

namespace Assemblies.Cake.Decoration
{
	public class DecoIcon : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		/// <summary>
		/// kind and index must be set before the prepare step, since both image names are built
		/// from them.
		/// </summary>
		public int index;
		public string kind;
		
		private DecoImage decoImage;
		
		public override void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(delegate() {
				// kind a with index 3 gives icon_item_a_03; D2 pads the index to two digits.
				imageName = StringExtension.Sprintf("icon_item_{0}_{1:D2}", kind, index);
				
				return true;
			});
		}
		
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
			AddEventHandler(EventTriggerType.PointerUp, OnPointerUp);
			
			Draggable.AddComponentTo(this, Draggable.DragType.Both, true);
		}
		
		private void OnPointerDown(PointerEventData eventData)
		{
			InstantiateDecoItem(eventData);
		}
		
		private void OnPointerUp(PointerEventData eventData)
		{
			if(decoImage != null) {
				TransferDidDecoItem(eventData.position);
			}
		}
		
		private void InstantiateDecoItem(PointerEventData eventData)
		{
			decoImage = GetParent().Instantiate<DecoImage>();
			decoImage.position = this.position;
			decoImage.imageName = StringExtension.Sprintf("item_{0}_{1:D2}", kind, index);
			decoImage.scale = this.scale;
			
			// SetDecoTop reads this for the praise check on release.
			Container.instance.selectDeco = this;
		}
		
		private void TransferDidDecoItem(Vector2 position)
		{
			Container.instance.SetDecoTop(position);
			
			// The drag copy is removed after every release, whether or not the drop was accepted.
			Destroy(decoImage.gameObject);
			decoImage = null;
		}
	}
}
