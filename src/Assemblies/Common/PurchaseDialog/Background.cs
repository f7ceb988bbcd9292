/*
 * Dimming backdrop of the purchase dialog. Show turns on input for the image and fades its alpha
 * to 0.7 over 0.25 s. Hide turns input off before fading alpha to 0, so the backdrop stops
 * receiving touches at once instead of after the fade.
 */
namespace Assemblies.Common.PurchaseDialog
{
	using System.Collections;
	using System.Collections.Generic;
	using ZennoVik;
	using ZennoVik.Assemblies;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Tweens;

	public class Background : Image, IAssemblySprite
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
		}
		#endregion

		#region public/protected functions
		public void Show()
		{
			this.ActivateEventReceivable();

			this.AlphaTo(
				0.7f,
				0.25f,
				EaseType.easeInOutSine,
				LoopType.none
			);
		}

		public void Hide()
		{
			this.DeactivateEventReceivable();

			this.AlphaTo(
				0f,
				0.25f,
				EaseType.easeInOutSine,
				LoopType.none
			);
		}
		#endregion
	}
}
