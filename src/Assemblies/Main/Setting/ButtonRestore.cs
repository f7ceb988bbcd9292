/*
 * A settings-screen restore button. When pressed, it plays the shared select sound, snaps to 80%
 * scale and springs back with an elastic ease, then asks the settings Container to restore
 * purchases.
 */
using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using UnityEngine.EventSystems;

namespace Assemblies.Main.Setting
{
	public class ButtonRestore : Image, IAssemblySprite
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
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}
		private void OnPointerDown(PointerEventData eventData)
		{
			sequence.InitOrLoad("PointerDownRestoreButton").PlaySE("Common/SE_Select_01").Add(() => {
				scale = new UnityEngine.Vector3(0.8f, 0.8f, 1.0f);
			}).ScaleToWithWait(this, new UnityEngine.Vector3(1.0f, 1.0f, 1.0f), 0.5f, EaseType.easeOutElastic).Add(() => {
				// Container.instance is the settings Container stored in its Awake. Restore checks
				// the network itself and shows the outcome dialogs.
				Container.instance.Restore();
			}).Run();
		}
	}
}
