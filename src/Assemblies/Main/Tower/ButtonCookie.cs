/*
 * Tower button for index 5, built the same way as the other tower content buttons. It waits in
 * half-second steps until the cookie new-arrival list is cached. It then updates the saved cookie
 * show-screen flag and badge only if index 5 is flagged NewArrival, and finally attaches a tap
 * handler. A tap takes the container's shared lock, plays the select sound and an elastic scale
 * bounce, waits half a second, and calls StartContents(5).
 */
using Assemblies.Common.Utilities;
using DAO;
using Prefs = DAO.Prefs;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using Models.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Main.Tower
{
	public class ButtonCookie : Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// 新着フラグの取得
			while (Models.Common.NewArrival.instance.GetInformationListFromCache(Models.Common.NewArrival.ContentType.Cookie) == null)
			{
				yield return new WaitForSeconds(0.5f);
			}
			// Index 5 of floorStatuses corresponds to the StartContents(5) call below.
			if (Models.Main.Tower.instance.floorStatuses[5] == Models.Main.Tower.FloorStatus.NewArrival)
			{
				Prefs.GameDataPretendCookieHouse.SetShouldShowNewArrivalScreen(Models.Common.NewArrival.instance.Exists(Models.Common.NewArrival.ContentType.Cookie));
				if (Models.Common.NewArrival.instance.Exists(Models.Common.NewArrival.ContentType.Cookie))
				{
					Instantiate<NewArrivalBackground>().contents = Models.Common.NewArrival.ContentType.Cookie;
				}
			}

			// Attached only after the new-arrival handling, so taps before the cookie cache is
			// filled do nothing here.
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}

		public void Show()
		{
			FadeIn(0.5f, EaseType.linear, LoopType.none);
		}

		public void Activate()
		{
			eventReceivable = true;
		}

		private void OnPointerDown(PointerEventData eventData)
		{
			// Drop the tap if any tower button's sequence already holds the lock.
			if (Container.instance.lockEventReceivable)
			{
				return;
			}

			Container.instance.lockEventReceivable = true;

			sequence
				.InitOrLoad("PointerDownRewardButton")
				.PlaySE("Common/SE_Select_01")
				.Add(() => {
					scale = new Vector3(0.8f, 0.8f, 1f);
				})
				.ScaleToWithWait(this, new Vector3(1f, 1f, 1f), 1f, EaseType.easeOutElastic, LoopType.none)
				.Wait(0.5f)
				.Add(() => {
					// The shared lock stays set after this call.
					Container.instance.StartContents(5);
				})
				.Run();
		}
	}
}
