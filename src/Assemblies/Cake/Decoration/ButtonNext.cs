/*
 * Next button that starts hidden and, once shown, moves the shared Container to the next phase
 * when pressed. Show and Hide pair a 0.5 s alpha fade with the eventReceivable flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using ZennoVik.Tweens;

namespace Assemblies.Cake.Decoration
{
	public class ButtonNext : Image, IAssemblySprite
	{
		public ButtonNext()
		{
		}

		/// <summary>
		/// 事前準備処理
		/// </summary>
		public override void Prepare()
		{
			base.Prepare();

			onPrepareDelegateList.Add(delegate () {

				Hide();

				return true;
			});
		}

		/// <summary>
		/// 実行処理
		/// </summary>
		public override System.Collections.IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// The press handler is attached only after the base Perform coroutine completes.
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}

		public void Show()
		{
			AlphaTo(1f, 0.5f, EaseType.linear);

			eventReceivable = true;
		}

		public void Hide()
		{
			AlphaTo(0f, 0.5f, EaseType.linear);

			eventReceivable = false;
		}

		private void OnPointerDown(PointerEventData eventData)
		{
			// Hiding first sets eventReceivable to false before the press sequence runs.
			Hide();

			sequence
				.InitOrLoad("ToggleNextContainer")
				.PlaySE("Common/SE_button_01")
				.WaitForFinishPlaySE()
				.ScaleToWithWait(this, Vector3.one * 1.1f, 0.15f)
				.Add(delegate () {

					// The phase changes after the button sound finishes and the 1.1x pulse
					// completes, and before the scale returns to 1.
					Container.instance.SetNextPhase();
				})
				.ScaleToWithWait(this, Vector3.one, 0.15f)
				.Run();
		}
	}
}
