using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;

namespace Assemblies.LunchPlate.Arrange
{
	/// <summary>
	/// Button that ends the current arranging phase. Hidden until the container shows it for a
	/// full plate; the first tap turns input off so one press moves only one phase.
	/// </summary>
	public class ButtonNext : Image, IAssemblySprite
	{
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
			Hide();
			AddEventHandler(EventTriggerType.PointerDown, OnPointerDown);
		}

		private void OnPointerDown(PointerEventData eventData)
		{
			eventReceivable = false;
			sequence.InitOrLoad("NextPhase")
				.PlaySE("Common/SE_button_01")
				.ScaleToWithWait(this, Vector3.one * 1.1f, 0.15f)
				.Add(() => { Container.instance.PhaseNext(); })
				.ScaleToWithWait(this, Vector3.one, 0.15f)
				.Add(() => { alpha = 0f; })
				.Run();
		}

		public void Show()
		{
			eventReceivable = true;
			alpha = 1;
		}

		public void Hide()
		{
			eventReceivable = false;
			alpha = 0;
		}
	}
}
