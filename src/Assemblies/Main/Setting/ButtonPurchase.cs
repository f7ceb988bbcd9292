/*
 * A settings-screen button that sits right of centre on iPhone and at x 0 elsewhere. When pressed,
 * it plays a select sound, snaps to 80% scale and springs back to full size over half a second
 * with an elastic ease. Only after that does it open the purchase dialog, tagged with the settings
 * screen as its referrer.
 */
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using UnityEngine.EventSystems;

namespace Assemblies.Main.Setting
{
	public class ButtonPurchase : Image, IAssemblySprite
	{
		private const float offsetX = 60.0f;
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				// On iPhone, x is one slot step right of centre minus offsetX. For example, a 1080
				// screen and a 300-wide button give (1080 - 900) / 4 + 300 - 60 = 285.
				position = new UnityEngine.Vector2(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer ? (Root.instance.screenDimension.x - rect.sizeDelta.x * 3.0f) / 4.0f + rect.sizeDelta.x - offsetX: 0.0f, position.y);
				return true;
			});
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			// The press handler is attached only after base.Perform completes, so the button
			// ignores presses before then.
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}
		private void OnPointerDown(PointerEventData eventData)
		{
			sequence.InitOrLoad("PointerDownPurchaseButton").PlaySE("Common/SE_Select_01").Add(() => {
				scale = new UnityEngine.Vector3(0.8f, 0.8f, 1.0f);
			}).ScaleToWithWait(this, new UnityEngine.Vector3(1.0f, 1.0f, 1.0f), 0.5f, EaseType.easeOutElastic).Add(() => {
				Assemblies.Common.Utilities.UI.ShowPurchaseDialog(referrer: Models.Common.Analytics.Referrer.Setting);
			}).Run();
		}
	}
}
