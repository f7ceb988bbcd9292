/*
 * Root of the migration dialog, which Awake stores as the static instance that the close button
 * and item images call back into. Prepare adds a canvas group and waits for onClickCloseButton to
 * be set. Perform logs a view, builds the background, window, close button and two random items,
 * and binds Escape to closing. CloseDialog animates out, then runs the caller's delegate and hides
 * the container. MoveContents points the Tower at a tapped item's floor and shows the download
 * container.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using Analytics = Models.Common.Analytics;
using ZennoVik.Tweens;
using Models.Common;
using Models.Main;

namespace Assemblies.Common.MigrationDialog
{
	public class Container : ZennoVik.Assemblies.Core.Container
	{
		// Define start
		public delegate void OnClickCloseButtonDelegate ();
		// Define end
		public OnClickCloseButtonDelegate onClickCloseButton;
		/// <summary>
		/// Id left out of the offered items; its int value is compared with ids 1 to 4.
		/// </summary>
		public Contents current;
		public Analytics.Referrer? referrer;
		private static Container _instance = null;
		/// <summary>
		/// Filled by CreateContentsItem, which always places two items, and read at indices 0 and
		/// 1.
		/// </summary>
		private ItemImage[] itemImage = new ItemImage[2];
		private ItemAnime[] itemAnime = new ItemAnime[2];

		public static Container instance{
			get{ return _instance; }
		}

		public override void Awake()
		{
			_instance = this;
		}
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				AddCanvasGroup();
				return true;
			});
			onPrepareDelegateList.Add(() => {
				if (uCanvasGroup == null){
					return false;
				}
				// CloseDialog invokes this delegate without a null check, so preparation waits
				// until the caller assigns it.
				if (onClickCloseButton == null) {
					return false;
				}
				return true;
			});
			didPerformDelegateList.Add (OnPerform);
		}
		public override IEnumerator Perform()
		{
			yield return base.StartCoroutine(base.Perform());
			Analytics.Send("View.MigrationDialog");
			Instantiate<Background>();
			Instantiate<Window>();
			Instantiate<ButtonClose>();
			CreateContentsItem();
			Root.currentRoot.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, OnBackKeyDown);
		}

		private bool OnBackKeyDown()
		{
			CloseDialog();
			return true;
		}

		/// <summary>
		/// Shuffles ids 1 to 4 and scans the first three, skipping the one equal to current, so
		/// exactly two are placed. Example: with the shuffle [3,1,4,2] and current equal to 1, it
		/// puts 3 on top, skips 1, puts 4 below and breaks.
		/// </summary>
		private void CreateContentsItem(){
			int[] list = new int[]{1,2,3,4};
			list.Shuffle ();
			int randomPos = 0;
			int itemPos = 0;
			for (int i = 0; i < 3; i++) {
				int id = list [i];
				if (id == (int)current) {
					continue;
				}
				var itemIcon = Instantiate<ItemIcon>();
				itemIcon.imageName = "item_icon_{0:D2}".Sprintf(id);
				itemImage[itemPos] = Instantiate<ItemImage>();
				itemImage[itemPos].id = id;
				itemImage[itemPos].imageName = "item_img_{0:D2}".Sprintf(id);
				var itemTag = Instantiate<ItemTag>();
				var itemWord = Instantiate<ItemWord>();
				itemWord.imageName = "item_word_{0:D2}".Sprintf(id);
				var itemAnime = Instantiate<ItemAnime>();
				itemAnime.index = id;
				this.itemAnime[randomPos] = itemAnime;
				// randomPos is tested before it increments, so the first item takes the upper
				// layout and the second the lower one; id 4 lifts its anime by 6 in either slot.
				if (randomPos++ == 0) {
					itemIcon.position = new Vector2 (-180, 304);
					itemImage[itemPos].position = new Vector2 (0, 312);
					itemTag.position = new Vector2 (0, 76);
					itemWord.position = new Vector2 (0, 80);
					itemAnime.position = new Vector2 (160, (id == 4) ? 316 : 310);
				} else {
					itemIcon.position = new Vector2 (-180, -200);
					itemImage[itemPos].position = new Vector2 (0, -188);
					itemTag.position = new Vector2 (0, -432);
					itemWord.position = new Vector2 (0, -430);
					itemAnime.position = new Vector2 (160, (id == 4) ? -194 : -200);
				}
				itemPos++;
				if (randomPos == 2) {
					break;
				}
			}
		}

		/// <summary>
		/// Added to didPerformDelegateList: it scales the dialog up over 0.5 s, starts both item
		/// animations, then fades in.
		/// </summary>
		private void OnPerform(){
			sequence.InitOrLoad("ShowMigrationDialog")
				.ScaleTo(this, Vector3.one, 0.5f, EaseType.easeOutBack)
				.Add(() => {
					itemAnime[0].Show();
					itemAnime[1].Show();
				})
				.FadeInWithWait(this, 0.5f, EaseType.easeInOutSine)
				.Run();
		}

		public void CloseDialog(){
			Analytics.Send("Tap.MigrationDialog.Close", referrer);
			// The caller's delegate and HideContainer run only after the fade-out ends.
			sequence.InitOrLoad("Init")
				.ScaleTo(this, Vector3.zero, 0.5f, EaseType.easeInBack)
				.Add(() => {
					itemAnime[0].Hide();
					itemAnime[1].Hide();
				})
				.FadeOutWithWait(this, 0.5f, EaseType.easeInOutSine)
				.Add(() => {
					this.onClickCloseButton();
					Root.currentRoot.HideContainer<Container>();
				})
				.Run();
		}

		public void MoveContents(int id){
			itemImage[0].DeactivateEventReceivable();
			itemImage[1].DeactivateEventReceivable();
			Analytics.Send("Tap.MigrationDialog.Play", referrer, -1, true);
			// An id that matches no case keeps the Main floor and leaves launchFloor unchanged.
			Tower.instance.selectFloorName = "Main";
			Tower.instance.launchMode = Tower.LaunchMode.Tower;
			switch (id) {
			case (int)Contents.Cookie:
				Tower.instance.selectFloorName = "Cookie";
				Tower.instance.launchFloor = Tower.Floor.CookieHouse;
				break;
			case (int)Contents.Cake:
				Tower.instance.selectFloorName = "Cake";
				Tower.instance.launchFloor = Tower.Floor.Cake;
				break;
			case (int)Contents.Ice:
				Tower.instance.selectFloorName = "Ice";
				Tower.instance.launchFloor = Tower.Floor.Ice;
				break;
			case (int)Contents.Movie:
				Tower.instance.selectFloorName = "Movie";
				Tower.instance.launchFloor = Tower.Floor.Movie;
				break;
			}
			Root.currentRoot.ShowContainer<Assemblies.Common.Download.Container>();
		}
	}
}
