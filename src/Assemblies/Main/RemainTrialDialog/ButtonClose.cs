/*
 * Close button for the remaining-trial dialog. Once performed, it listens for pointer-down, plays
 * a press animation and then asks the shared dialog Container to close.
 */
namespace Assemblies.Main.RemainTrialDialog
{
	using UnityEngine;
	using UnityEngine.EventSystems;
	using ZennoVik;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Libraries;
	using ZennoVik.Tweens;
	using ZennoVik.Utilities;
	
	public class ButtonClose : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public ButtonClose() : base()
		{
		}
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add(delegate()
			{
				return true;
			}
			);
		}
		public override System.Collections.IEnumerator Perform()
		{
			yield return this.StartCoroutine(base.Perform());
			this.AddEventHandler(EventTriggerType.PointerDown, this.OnPointerDown);
		}
		private void OnPointerDown(PointerEventData eventData)
		{
			// Cleared first and not restored here, because the dialog is closing and the button
			// should ignore further presses.
			this.eventReceivable = false;
			this.sequence.InitOrLoad("PointerDownCloseButton", false, -1).PlaySE("Common/SE_Select_02", null, false).Add(delegate()
			{
				// Shrinks to 80% at once so the elastic tween below springs it back to full size.
				this.scale = new UnityEngine.Vector3(0.8f, 0.8f, 1.0f);
			}
			).ScaleToWithWait(this, new UnityEngine.Vector3(1.0f, 1.0f, 1.0f), 0.5f, EaseType.easeOutElastic, LoopType.none).Add(delegate()
			{
				Container.instance.CloseDialog();
			}
			).Run();
		}
	}
}
