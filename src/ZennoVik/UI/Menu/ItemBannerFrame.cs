/*
 * Places and scales an item's banner from the item's slot. The centre banner is full size and
 * raised by 200. Adjacent banners shrink to 0.6 at +20, and farther ones to 0.5 at -20. Prepare
 * applies these values at once; Move tweens to them over 0.25 s and reads the slot the item has
 * already updated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Utilities;

namespace ZennoVik.UI.Menu
{
	public class ItemBannerFrame : Image, IAssemblySprite
	{
		/// <summary>
		/// The map covers only Left3 through Right3, so a lookup for Left4 or Right4 would throw
		/// KeyNotFoundException; Prepare needs the item's slot within this range.
		/// </summary>
		private static Dictionary<Item.RelativePosition, float> _positionYMap = new Dictionary<Item.RelativePosition,float>()
		{
			{ Item.RelativePosition.Left3,  -20f },
			{ Item.RelativePosition.Left2,  -20f },
			{ Item.RelativePosition.Left1,   20f },
			{ Item.RelativePosition.Center, 200f },
			{ Item.RelativePosition.Right1,  20f },
			{ Item.RelativePosition.Right2, -20f },
			{ Item.RelativePosition.Right3, -20f },
		};
		
		private static Dictionary<Item.RelativePosition, float> _scaleMap = new Dictionary<Item.RelativePosition,float>()
		{
			{ Item.RelativePosition.Left3,  0.5f },
			{ Item.RelativePosition.Left2,  0.5f },
			{ Item.RelativePosition.Left1,  0.6f },
			{ Item.RelativePosition.Center, 1f },
			{ Item.RelativePosition.Right1, 0.6f },
			{ Item.RelativePosition.Right2, 0.5f },
			{ Item.RelativePosition.Right3, 0.5f }
		};
		
		public ItemBannerImage itemBannerImage = null;
		
		public ItemBannerFrame(){}
		
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() => {
				
				scale = Vector3.one * _scaleMap[this.GetItem().relativePosition];
				
				position = new Vector3(0f, _positionYMap[this.GetItem().relativePosition], 0f);
				
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			itemBannerImage = Instantiate<ItemBannerImage>();
		}
		
		public void Move(Container.MoveDirection moveDirection)
		{
			// Cards moving into the outermost slots have no map entry and keep their current scale
			// and height.
			if(this.GetItem().relativePosition == Item.RelativePosition.Left4 || this.GetItem().relativePosition == Item.RelativePosition.Right4)
			{
				return;
			}
			
			// The scale is uniform: the same map value is used for all three axes.
			ScaleTo(_scaleMap[this.GetItem().relativePosition], _scaleMap[this.GetItem().relativePosition], _scaleMap[this.GetItem().relativePosition], 0.25f, EaseType.linear, LoopType.none);
			
			MoveToY (_positionYMap[this.GetItem().relativePosition], 0.25f, EaseType.linear, LoopType.none);
		}
	}
}
