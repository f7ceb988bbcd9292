/*
 * End button of the result screen. Perform registers the press handler. Show fades the button in
 * and eases its scale to 1, and only then turns input on, so it cannot be pressed while it is
 * still appearing. A press calls DeactivateButtons on the Container, plays a sound, squashes the
 * button to 0.8 and springs it to 1.1. It then tells the Container about the press and settles
 * back to 1.
 */
namespace Assemblies.Common.Result
{
	using ZennoVik;
	using ZennoVik.Assemblies;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	using ZennoVik.Tweens;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.EventSystems;

	public class ButtonEnd : Image, IAssemblySprite
	{
		#region valvovel.assemblies.sprite implements
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(() => {
				return true;
			});
		}
		#endregion

		#region valvovel.assemblies implements
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

		    AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}
		#endregion

		#region IAssemblySprite implements
		public void Show()
		{
			this.sequence.InitOrLoad("ShowEndButton")
				.FadeIn(
					this,
					0.5f,
					EaseType.easeInOutSine,
					LoopType.none
				)
				.ScaleToWithWait(
					this,
					Vector3.one,
					0.5f,
					EaseType.easeOutBack,
					LoopType.none
				)
				.Add(() => {
					this.eventReceivable = true;
				})
				.Run();
		}
		#endregion

		#region private functions
		private void OnPointerDown(PointerEventData eventData)
		{
			//ゲームを強制終了して終了ボタンを連打した際に、
			//ボタンを押下できるバグがあったため修正
			Container.instance.DeactivateButtons();
			
			// The Container is told about the press between the two scale steps, 0.25 s after the
			// sound starts. Its reaction therefore begins while the button is still springing
			// back.
			this.sequence.InitOrLoad("ToggleNextContainer")
				.PlaySE("Common/SE_Select02")
				.Add(() => {
					// Scale is set straight to 0.8 so the spring to 1.1 always starts from the
					// same squashed size, whatever scale the button had before.
					this.scale = new Vector3(.8f, .8f, 1f);
				})
				.ScaleToWithWait(
					this,
					Vector3.one * 1.1f,
					0.25f,
					EaseType.easeOutBack,
					LoopType.none
				)
				.Add(() => {
					Container.instance.OnPointerDownEndButton();
				})
				.ScaleToWithWait(
					this,
					Vector3.one,
					0.25f,
					EaseType.easeOutElastic,
					LoopType.none
				)
				.Run();
		}
		#endregion
	}
}
