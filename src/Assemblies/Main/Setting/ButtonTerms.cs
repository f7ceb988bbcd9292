/*
 * A settings-screen terms button placed left of centre, mirroring the purchase button. When
 * pressed, it bounces like the other setting buttons and then opens the terms page, whose address
 * comes from a localized template.
 */
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using UnityEngine.EventSystems;

namespace Assemblies.Main.Setting
{
	public class ButtonTerms : Image, IAssemblySprite
	{
		private const float offsetX = 60.0f;
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				// This is the negation of the slot step, plus offsetX. With a 1080 screen and a
				// 300-wide button, -((1080 - 900) / 4 + 300) + 60 = -285, the mirror of the
				// purchase button's 285.
				position = new UnityEngine.Vector2(-((Root.instance.screenDimension.x - rect.sizeDelta.x * 3.0f) / 4.0f + rect.sizeDelta.x) + offsetX, position.y);
				return true;
			});
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}
		private void OnPointerDown(PointerEventData eventData)
		{
			sequence.InitOrLoad("PointerDownTermsButton").PlaySE("Common/SE_Select_01").Add(() => {
				scale = new UnityEngine.Vector3(0.8f, 0.8f, 1.0f);
			}).ScaleToWithWait(this, new UnityEngine.Vector3(1.0f, 1.0f, 1.0f), 0.5f, EaseType.easeOutElastic).Add(() => {
				// The localized template is filled with a staging host on debug builds and the
				// release host otherwise.
				ZennoVik.Utilities.Application.OpenURL(I18N.GetString("External.Url.Terms").Sprintf(Debug.isDebugBuild == true ? "www.stage.service.example" : "www.service.example"));
			}).Run();
		}
	}
}
