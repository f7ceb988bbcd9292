/*
 * Offers a side-decoration choice for the side phase, drawn from sheet Parts05 as icon_side_NN. A
 * press spawns a DecoImage copy in the parent with the same sheet, image and scale. The release
 * passes the index and release point to Container.SetDecoSide, which only shows the next button
 * when cakeBase accepts the drop, and then destroys the copy.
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
	public class DecoSide : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		private DecoImage decoImage;
		
		public int index;
			
		public override void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(delegate() {				
				// The sheet is set during the prepare step, so the copy made on press copies
				// Parts05 as well.
				spriteSheetName = "Cake/Decoration/Parts05";
				// Index 7 gives icon_side_07.
				imageName = StringExtension.Sprintf("icon_side_{0:D2}", index);
				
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
			Container.instance.SetDecoSide(index, position);

			// The copy is removed after every release, whether or not the side piece was accepted.
			Destroy(decoImage.gameObject);
			decoImage = null;
		}
	
	}
}
