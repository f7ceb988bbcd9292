/*
 * Defines one of the dialog's three buttons: Write, Lator or Never. Prepare needs buttonType to be
 * set, then takes position and size from Container. Perform hooks pointer events and adds a
 * ButtonLabel that points back to this button. Pointer-down swaps "_off" to "_on" in the image
 * name, and pointer-exit swaps it back. A click calls the matching Container callback; when that
 * callback returns true the dialog is hidden, otherwise the dialog's alpha is set to 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Utilities;
using ChildLock = ZennoVik.UI.ChildLock;

namespace ZennoVik.UI.Review
{
	public class Button : Image, IAssemblySprite
	{
		public enum ButtonType
		{
			Write = 1,
			Lator = 2,
			Never = 3
		}
		
		public ButtonType buttonType;
		
		public Button(){}
		
		override public void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(() => {

				// 0 is not a ButtonType member, so a button whose type was never assigned stops
				// Prepare here.
				if(0 == buttonType)
				{
					return false;
				}

				position = Container.instance.CalculatePositionButton(buttonType);

				size = Container.SIZE_BUTTON;

				imageSize = Container.SIZE_BUTTON;

				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			AddEventHandler(EventTriggerType.PointerEnter, OnPointerEnter);
			
			AddEventHandler(EventTriggerType.PointerExit, OnPointerExit);
			
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
			
			AddEventHandler(EventTriggerType.PointerClick, OnPointerClick);
			
			ButtonLabel buttonLabel = Instantiate<ButtonLabel>();
			buttonLabel.button = this;
		}
		
		private void OnPointerDown (PointerEventData eventData)
		{
			imageName = imageName.Replace("_off", "_on");
		}
		
		private void OnPointerEnter (PointerEventData eventData)
		{
			
		}
		
		private void OnPointerExit (PointerEventData eventData)
		{	
			imageName = imageName.Replace("_on", "_off");
		}
		
		private void OnPointerClick (PointerEventData eventData)
		{
			bool hide = false;

			switch(buttonType)
			{
				case ButtonType.Write:
					if(null != Container.instance.onButtonClickWrite)
					{	
						
						// For Write, the callback runs as ChildLock's first action, and
						// ChildLock's third action sets the dialog alpha back to 1.
						ZennoVik.Utilities.UI.ChildLock(() => {
							
							hide = Container.instance.onButtonClickWrite();
							
							if(true == hide)
							{
								Root.currentRoot.HideContainer<Container>();
							}
							
						}, () => {
							
						}, () => {
							
							Container.instance.alpha = 1;
						});
					}
					break;	
					
				case ButtonType.Lator:
					if(null != Container.instance.onButtonClickLator)
					{
						hide = Container.instance.onButtonClickLator();
					}
					break;
					
				case ButtonType.Never:
					if(null != Container.instance.onButtonClickNever)
					{
						hide = Container.instance.onButtonClickNever();
					}
					break;
			}
			
			// For example, if Lator's callback returns false, the dialog stays in place with alpha
			// 0.
			if(true == hide)
			{
				Root.currentRoot.HideContainer<Container>();
			}
			else
			{
				Container.instance.alpha = 0;
			}
		}
	}
}
