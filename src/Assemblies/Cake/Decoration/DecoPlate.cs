/*
 * Offers a plate choice for the plate phase, shown as plate_NN from its index. A press spawns a
 * DecoImage copy in the same parent with the same sprite sheet, image and scale. A release hands
 * the index and release point to Container.SetDecoPlate, then destroys the copy. selectDeco is not
 * touched, since SetDecoPlate builds its subject name from the index.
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
	public class DecoPlate : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		private DecoImage decoImage;
		
		public int index;
			
		public override void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(delegate() {				
				// Index 3 gives plate_03; the answer checks add an icon_ prefix to names like
				// this, giving icon_plate_03, the name SetDecoPlate looks up.
				imageName = StringExtension.Sprintf("plate_{0:D2}", index);
				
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
			// A release without a copy from a press does nothing.
			if(decoImage != null) {
				TransferDidDecoItem(eventData.position);
			}
		}
		
		private void InstantiateDecoItem(PointerEventData eventData)
		{
			decoImage = GetParent().Instantiate<DecoImage>();
			decoImage.position = this.position;
			decoImage.spriteSheetName = this.spriteSheetName;
			decoImage.imageName = this.imageName;
			decoImage.scale = this.scale;
		}
		
		private void TransferDidDecoItem(Vector2 position)
		{
			Container.instance.SetDecoPlate(index, position);
			
			// The drag copy is removed after every release, whether or not the plate was accepted.
			Destroy(decoImage.gameObject);
			decoImage = null;
		}
	}
}
