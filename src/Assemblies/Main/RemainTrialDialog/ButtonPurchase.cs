/*
 * Purchase button for the remaining-trial dialog. After performing, it handles pointer-down with a
 * sound, a bounce animation and a delay, then hands off to the Container's purchase flow.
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
	
	public class ButtonPurchase : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public ButtonPurchase() : base()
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
			// Unlike the close and start buttons, eventReceivable stays set, because
			// OnClickPurchase leaves this dialog open underneath the purchase dialog.
			this.sequence.InitOrLoad("PointerDownPurchaseButton", false, -1).PlaySE("Common/SE_Select_01", null, false).Add(delegate()
			{
				this.scale = new UnityEngine.Vector3(0.8f, 0.8f, 1.0f);
			}
			).ScaleToWithWait(this, new UnityEngine.Vector3(1.0f, 1.0f, 1.0f), 1.0f, EaseType.easeOutElastic, LoopType.none).Wait(0.5f).Add(delegate()
			{
				Container.instance.OnClickPurchase();
			}
			).Run();
		}
	}
}
