/*
 * Start button for the remaining-trial dialog, whose sprite depends on the Container's current
 * contents. Pressing it animates the button and then triggers the Container's play handler, which
 * also closes the dialog.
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
	
	public class ButtonStart : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public ButtonStart() : base()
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
			// Runs after base.Perform, so the Container's currentContents must already be set;
			// Movie picks btn_watch and every other value picks btn_play.
			if (Container.instance.currentContents == Contents.Movie)
			{
				this.imageName = "btn_watch";
			}
			else
			{
				this.imageName = "btn_play";
			}
			this.AddEventHandler(EventTriggerType.PointerDown, this.OnPointerDown);
		}
		private void OnPointerDown(PointerEventData eventData)
		{
			this.eventReceivable = false;
			// Timeline: sound, snap to 0.8 scale, a 1.0s elastic scale back to 1, a 0.5s pause,
			// then OnClickPlay.
			this.sequence.InitOrLoad("PointerDownStartButton", false, -1).PlaySE("Common/SE_Select_01", null, false).Add(delegate()
			{
				this.scale = new UnityEngine.Vector3(0.8f, 0.8f, 1.0f);
			}
			).ScaleToWithWait(this, new UnityEngine.Vector3(1.0f, 1.0f, 1.0f), 1.0f, EaseType.easeOutElastic, LoopType.none).Wait(0.5f).Add(delegate()
			{
				Container.instance.OnClickPlay();
			}
			).Run();
		}
	}
}
