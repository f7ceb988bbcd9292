/*
 * Swipeable row of cake-shape items that tracks the selected shape. Items sit 1100 units apart,
 * with the selected one at y 120 and the others at y 300. A horizontal drag past 80 units slides
 * every item one slot, moves the new selection to the low position and bounces it. isActive blocks
 * further swipes until that bounce ends.
 */
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using Models;
using Models.Cake;
using Models.Cake.Enumerates;
using UnityEngine;
using UnityEngine.EventSystems;
namespace Assemblies.Cake.Choice
{
	public class SpongeArea : global::ZennoVik.Assemblies.Core.Rect
	{
		/// <summary>
		/// Read by Container.PhaseNext. Scrolling compares itemList index i with (int)selected, so
		/// the list order must follow the shapes' integer values.
		/// </summary>
		public CakeShape selected = CakeShape.Circle;
		private Vector2 startPos;
		private bool isActive = true;
		private List<Item> itemList = new List<Item>();

		public override void Prepare ()
		{
			base.Prepare ();
			this.onPrepareDelegateList.Add(() =>
				{
					return true;
				});
		}

		public override System.Collections.IEnumerator Perform ()
		{
			yield return base.StartCoroutine (base.Perform ());
			// Instantiate the cake shapes.
			for (CakeShape i = CakeShape.Square; (int)i < 4; ++i) {
				var item = Instantiate<Item>();
				item.shape = i;
				if(i != selected){
					item.position = new Vector2 ((-1100 + 1100 * (int)i), 300);
				} else {
					item.position = new Vector2 ((-1100 + 1100 * (int)i), 120);
				}
				itemList.Add (item);
			}
			this.AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
			this.AddEventHandler(EventTriggerType.PointerUp, OnPointerUp);
		}

		private void OnPointerDown(PointerEventData eventData)
		{
			startPos = eventData.position;
		}

		private void OnPointerUp(PointerEventData eventData)
		{
			// A drag from x 500 to 380 gives -120, which is under -80, so the items scroll left;
			// drags within ±80 do nothing.
			float x = eventData.position.x - startPos.x;
			if (x > 80) {
				ScrollToRight ();
			} else if (x < -80) {
				ScrollToLeft ();
			}
		}

		private void ScrollToLeft(){
			if (isActive == false)
				return;
			isActive = false;
			if (selected == CakeShape.Star) {
				selected = CakeShape.Square;
			} else {
				selected = selected + 1;
			}
			for (int i = 0; i < itemList.Count; ++i) {
				var target = itemList [i];
				var pos = target.position;
				// The item at -2200 would slide off, so it jumps to x 2200 on the y 300 row and
				// then slides to 1100, re-entering from the right.
				if(pos.x == -2200){
					target.position = new Vector2 (2200, 300);
				}
				target.MoveByX (-1100, 0.5f, EaseType.linear);

				// The new selection drops 180 (from 300 to 120), and the item left at 120 rises
				// back to 300.
				if (i == (int)selected) {
					target.MoveByY (-180, 0.5f, EaseType.easeInBack);
				} else if (target.position.y == 120) {
					target.MoveByY (180, 0.5f, EaseType.easeOutBack);
				}
				if (i == (int)selected) {
					sequence.Init ("bounce")
						.Wait (0.5f)
						.Add (()=>{
							target.ScaleTo (1.1f, 0.9f, 0.1f, EaseType.linear);
						})
						.Wait (0.1f)
						.Add(()=>{
							target.ScaleTo (1f, 1f, 0.1f, EaseType.linear);
							// Swipes unlock only here, after the 0.5 s wait and the 0.1 s squash.
							isActive = true;
						})
						.Run ();
				}
			}
			SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Cake/Choice/SE_Bounce");
		}

		private void ScrollToRight(){
			if (isActive == false)
				return;
			isActive = false;
			// Mirror of ScrollToLeft: the selection steps back, wrapping Square to Star, and the
			// item at 2200 reappears at -2200.
			if (selected == CakeShape.Square) {
				selected = CakeShape.Star;
			} else {
				selected = selected - 1;
			}
			for (int i = 0; i < itemList.Count; ++i) {
				var target = itemList [i];
				var pos = target.position;
				if(pos.x == 2200){
					target.position = new Vector2 (-2200, 300);
				}
				target.MoveByX (1100, 0.5f, EaseType.linear);

				if (i == (int)selected) {
					target.MoveByY (-180, 0.5f, EaseType.easeInBack);
				} else if (target.position.y == 120) {
					target.MoveByY (180, 0.5f, EaseType.easeOutBack);
				}
				if (i == (int)selected) {
					sequence.Init ("bounce")
						.Wait (0.5f)
						.Add (()=>{
							target.ScaleTo (1.1f, 0.9f, 0.1f, EaseType.linear);
						})
						.Wait (0.1f)
						.Add(()=>{
							target.ScaleTo (1f, 1f, 0.1f, EaseType.linear);
							isActive = true;
						})
						.Run ();
				}
			}
			SingletonMonoBehaviour<ResourceLoader>.instance.PlaySE("Cake/Choice/SE_Bounce");
		}
	}
}
