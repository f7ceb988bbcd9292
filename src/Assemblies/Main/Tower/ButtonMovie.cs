/*
 * Tower button for index 1 whose badge comes from saved movie data rather than floor statuses.
 * Perform polls every half second until the new-arrival model reports that the new-movie check has
 * run. It shows a movie badge if the saved movie flag is set, and then attaches a tap handler. The
 * handler takes the shared lock and, after the bounce and a half-second wait, calls
 * StartContents(1).
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using Models.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assemblies.Main.Tower
{
	public class ButtonMovie : Image, IAssemblySprite
	{
		/// <summary>
		/// No prepare check is added here, unlike the other tower buttons.
		/// </summary>
		public override void Prepare()
		{
			base.Prepare();
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// 新着フラグの取得
			while (!Models.Common.NewArrival.instance.isGetCheckedNewMovie)
			{
				yield return new WaitForSeconds(0.5f);
			}
			// The tower's floorStatuses array is not consulted for this button.
			if (DAO.Prefs.GameDataMovie.GetNewArrival())
			{
				Instantiate<NewArrivalBackground>().contents = Models.Common.NewArrival.ContentType.Movie;
			}

			// Taps are not handled until the movie check above has finished.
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
			if (Container.instance.lockEventReceivable)
			{
				// Another sequence holds the shared lock, so the tap is dropped.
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
					Container.instance.StartContents(1);
				})
				.Run();
		}
	}
}
