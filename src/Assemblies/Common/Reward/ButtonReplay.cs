/*
 * Replay button on the reward screen: after performing, it fades in and scales up, and only then
 * accepts taps. A press locks both reward buttons through the reward Container and plays a select
 * sound. It then runs a squash-and-bounce and hands control to Container.OnTapButtonReplay in the
 * middle of the bounce.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Utilities;

namespace Assemblies.Common.Reward
{
	public class ButtonReplay : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		/* Override */
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(delegate
			{
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
			Show();
		}

		/* Private */
		private void Show()
		{
			sequence
				.InitOrLoad("ShowReplayButton")
				.FadeIn(this, 0.5f, EaseType.easeInOutSine, LoopType.none)
				.ScaleToWithWait(this, Vector3.one, 0.5f, EaseType.easeOutBack, LoopType.none)
				.Add(delegate
					{
						// Taps are switched on only after both the fade and the scale-in have
						// finished.
						eventReceivable = true;
					})
				.Run();
		}

		private void OnPointerDown(PointerEventData eventData)
		{
			// Both reward buttons are locked before the press sequence starts, so the replay
			// callback below runs with neither button receivable.
			Container.instance.DeactivateButtons();
			sequence
				.InitOrLoad("ToggleNextContainer")
				.PlaySE("Common/SE_Select01")
				.Add(delegate
				{
					// The press animation snaps to 0.8, bounces up to 1.1 over 0.25 seconds, fires
					// the callback, then settles back to 1.
					scale = new Vector3(0.8f, 0.8f, 1f);
				})
				.ScaleToWithWait(this, Vector3.one * 1.1f, 0.25f, EaseType.easeOutBack, LoopType.none)
				.Add(delegate
					{
						Container.instance.OnTapButtonReplay();
					})
				.ScaleToWithWait(this, Vector3.one, 0.25f, EaseType.easeOutElastic, LoopType.none)
				.Run();
		}
	}
}
