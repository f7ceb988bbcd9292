/*
 * Defines one card of the carousel menu and places it by its slot relative to the centre. Distance
 * from the centre sets x (400 per slot), z, depth and sorting order, so nearer cards layer in
 * front. Data is filled from a dictionary of boxed longs and strings. Perform builds the building,
 * the banner frame and, only when a movie URL exists, the movie. Move shifts the slot, tweens the
 * card, re-layers it halfway and enables the banner of the card landing in the centre.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using Rect = ZennoVik.Assemblies.Core.Rect;

namespace ZennoVik.UI.Menu
{
	public class Item : Rect
	{
		public enum Type
		{
			App     = 1,
			Bundle  = 2,
			Pavilion = 3
		}
		
		public enum RelativePosition
		{
			Left4   = -4,
			Left3   = -3,	
			Left2   = -2,
			Left1   = -1,
			Center  = 0,
			Right1  = 1,
			Right2  = 2,
			Right3  = 3,
			Right4  = 4
		}
		
		/// <summary>
		/// Numeric entries are unboxed through long, so they must hold boxed long values; any other
		/// boxed type or null makes the cast throw.
		/// </summary>
		public class Data
		{
			public int index;
			public int applicationMenuId;
			public int id;
			public int applicationId;
			public Type type;
			public string code;
			public string URLMarket;
			public string URLScheme;
			public string URLImageBanner;
			public string URLImageBuilding1;
			public string URLImageBuilding2;
			public string URLImageMovie;
			
			public Data(int applicationMenuId, IDictionary item, int index)
			{
				this.applicationMenuId = applicationMenuId;
				this.index = index;				
				id 					= (int)(long)item["id"];
				applicationId       = (int)(long)item["application_id"];
				// A number outside 1 to 3 is still stored, as an undefined Type value.
				type 				= (Type)(int)(long)item["type"];
				code 				= (string)item["code"];
				URLMarket 			= (string)item["url_market"];
				URLScheme 			= (string)item["url_scheme"];
				URLImageBanner 		= (string)item["url_image_banner"];
				URLImageBuilding1	= (string)item["url_image_building1"];
				URLImageBuilding2	= (string)item["url_image_building2"];
				URLImageMovie		= (string)item["url_image_movie"];
			}
		}
		
		private Data _data;
		public Data data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}
		private RelativePosition _relativePosition;
		public RelativePosition relativePosition
		{
			get
			{
				return _relativePosition;
			}
			set
			{
				if(_relativePosition != value)
				{
					_relativePosition = value;
				}
			}
		}
		
		public ItemBannerFrame itemBannerFrame = null;
		public ItemMovie itemMovie = null;		
		
		public Item(){}
		
		override public void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(() => {
				
				AddCanvasGroup(true, true, false);
				
				return true;
			});
			
			// Layout needs a canvas group and data; while either is missing, this step returns
			// false and changes nothing.
			onPrepareDelegateList.Add(() => {
				
				if(null == uCanvasGroup)
				{
					return false;
				}
				
				if(null == data)
				{
					return false;
				}
			
				// For Left2 (-2), x = -800 and z = -(100 - 40) = -60; Center gives x = 0 and z =
				// -100.
				position = new Vector3((int)relativePosition * 400f, 0f, (float)-(100 - Mathf.Abs((int)relativePosition) * 20.0f));

				// Depth and sortingOrder drop relative to their current values, by 20 per slot
				// from the centre; for Right3 both fall by 60.
				depth -= Mathf.Abs((int)relativePosition) * 20;
				
				sortingOrder -= Mathf.Abs((int)relativePosition) * 20;
				
				return true;
			});
		}
		
		override public IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			
			Instantiate<ItemBuilding>();

			itemBannerFrame = Instantiate<ItemBannerFrame>();
			
			if(!string.IsNullOrEmpty (data.URLImageMovie))
			{
				itemMovie = Instantiate<ItemMovie>();
			}
		}
		
		public void Move(Container.MoveDirection moveDirection)
		{
			if(sequence.Exists("Move"))
			{
				return;
			}
			
			sequence.InitOrLoad("Move", false).
			Add(() => {
				
				if(RelativePosition.Center == relativePosition)
				{
					if(null != itemMovie)
					{
						itemMovie.Hide();
					}
				}
				
				itemBannerFrame.itemBannerImage.eventReceivable = false;
				
				// The slot moves against the direction. With a direction of 1, Right1 becomes
				// Center and Center becomes Left1, and the card tweens 400 units left to match
				// Prepare's spacing.
				relativePosition -= (int)moveDirection;
				
				MoveByX(400f * -(float)moveDirection, 0.25f, EaseType.linear, LoopType.none);
				
				// The frame reads the already-shifted slot, so this call must come after the
				// decrement.
				itemBannerFrame.Move(moveDirection);
				
			}).
			Wait(0.25f * 0.5f).
			Add(() => {
				
				// Halfway through the 0.25 s slide, layering is set to an absolute 100 minus 20
				// per slot, e.g. 60 for Left2 and 100 for Center.
				depth = 100 - Mathf.Abs((int)relativePosition) * 20;
				
				sortingOrder = 100 - Mathf.Abs((int)relativePosition) * 20;
				
			}).
			Wait(0.25f * 0.5f).
			Add(() => {
				
				// z gets the same slot formula as in Prepare; only the card now in the centre
				// re-enables banner input and shows its movie.
				position = new Vector3(position.x, position.y, (float)-(100.0f - Mathf.Abs((int)relativePosition) * 20.0f));
				
				if(relativePosition == 0)
				{
					itemBannerFrame.itemBannerImage.eventReceivable = true;
					
					if(null != itemMovie)
					{
						itemMovie.Show();
					}
				}
			}).
			Run();
		}
		
		/// <summary>
		/// Fades out over 0.125 s, then destroys the game object once that time has passed.
		/// </summary>
		public void Hide()
		{
			sequence.Init("Hide", false).
			Add(() => {
				
				FadeOut(0.125f, EaseType.linear, LoopType.none);
			}).
			Wait(0.125f).
			Add(() => {
				
				GameObject.Destroy(gameObject);
			}).
			Run();
		}
	}
}
