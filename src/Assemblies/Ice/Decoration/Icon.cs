/*
 * A draggable decoration icon for one kind and index. Pressing it leaves a half-transparent copy
 * in its place, switches its own sprite and marks it as the Container's selected icon. Releasing
 * it passes the pointer position to the Container, restores the sprite and removes the copy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

using ZennoVik;
using ZennoVik.Behaviours;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using ZennoVik.Assemblies.Core;
using ZennoVik.Assemblies.Components;

namespace Assemblies.Ice.Decoration
{
	public class Icon : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public int						index;
		public Models.Ice.Ice.DecorationKind	kind;
		private string					orgImageName;
		private Image					image	=	null;
		public Icon() : base()
		{
		}
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add( delegate() {
				// The kind's enum name is lowercased and the index is padded, so index 5 gives
				// icon_<kind>_05.
				imageName = "icon_{0}_{1:D2}".Sprintf( kind.ToString().ToLower(), index );
				// Saved so OnPointerUp can restore the name that OnPointerDown replaces.
				orgImageName = imageName;
				return true;
			} );
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine( base.Perform() );
			AddEventHandler( EventTriggerType.PointerDown, OnPointerDown );
			AddEventHandler( EventTriggerType.PointerUp, OnPointerUp );
			
			Draggable.AddComponentTo( this, Draggable.DragType.Both, true, null, null );
		}
		void OnPointerDown( PointerEventData eventData )
		{
			// The icon is drawn at sortingOrder 11 while held, and OnPointerUp sets it back to 0.
			sortingOrder = 11;
			image = GetParent().Instantiate<Image>();
			image.imageName = imageName;
			image.position = position;
			image.alpha = ( 0.5f );
			// The held icon drops the icon_ prefix, so index 5 shows <kind>_05.
			imageName = "{0}_{1:D2}".Sprintf( kind.ToString().ToLower(), index );
			
			Container.instance.selectedIcon = this;
		}
		void OnPointerUp( PointerEventData eventData )
		{
			Container.instance.SetDecoration( eventData.position );
			imageName = orgImageName;
			sortingOrder = 0;
			
			Destroy( image.gameObject );
		}
	}
}
