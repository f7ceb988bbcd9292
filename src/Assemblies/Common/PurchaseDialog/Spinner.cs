/*
 * Loading spinner of the purchase dialog. Perform starts a looping turn of -360 degrees around z
 * every 4 s. Show and Hide only fade it in and out over 0.25 s, so Hide does not stop the
 * rotation. Container shows it when the dialog opens and hides it once the page has loaded.
 */
namespace Assemblies.Common.PurchaseDialog
{
	using System.Collections;
	using System.Collections.Generic;
	using ZennoVik;
	using ZennoVik.Assemblies;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Tweens;

	public class Spinner : Image, IAssemblySprite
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

			this.RotateToZ(
				-360f,
				4f,
				EaseType.linear,
				LoopType.loop
			);
		}
		#endregion

		#region public/protected functions
		public void Show()
		{
			this.FadeIn(
				0.25f,
				EaseType.easeInOutSine,
				LoopType.none
			);
		}

		public void Hide()
		{
			this.FadeOut(
				0.25f,
				EaseType.easeInOutSine,
				LoopType.none
			);
		}
		#endregion
	}
}
