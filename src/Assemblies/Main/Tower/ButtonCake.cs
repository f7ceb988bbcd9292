/*
 * Tower button for index 3. After the base performance, it polls every half second until the cake
 * new-arrival list is cached. If the tower model flags index 3 as NewArrival, it saves whether
 * cake new arrivals exist and shows a badge when they do. Only then does it attach its tap
 * handler. Taps go through the container's shared lockEventReceivable flag, so one tap sequence
 * runs at a time across the tower buttons.
 */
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
	public class ButtonCake : Image, IAssemblySprite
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
			while (Models.Common.NewArrival.instance.GetInformationListFromCache(Models.Common.NewArrival.ContentType.Cake) == null)
			{
				yield return new WaitForSeconds(0.5f);
			}
			// When index 3 is not NewArrival, the saved show-screen flag is left unchanged.
			if (Models.Main.Tower.instance.floorStatuses[3] == Models.Main.Tower.FloorStatus.NewArrival)
			{
				Prefs.GameDataPretendCakeShop.SetShouldShowNewArrivalScreen(Models.Common.NewArrival.instance.Exists(Models.Common.NewArrival.ContentType.Cake));
				if (Models.Common.NewArrival.instance.Exists(Models.Common.NewArrival.ContentType.Cake))
				{
					Instantiate<NewArrivalBackground>().contents = Models.Common.NewArrival.ContentType.Cake;
				}
			}

			// The handler is attached only after the wait above, so this button ignores taps until
			// the cake cache is filled.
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
			// Another tap sequence already holds the shared lock, so this tap is dropped.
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
					// The lock is not cleared on this path.
					Container.instance.StartContents(3);
				})
				.Run();
		}
	}
}
