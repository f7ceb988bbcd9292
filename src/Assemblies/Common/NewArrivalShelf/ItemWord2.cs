/*
 * Image that fades in on Show and fades out on Hide. Prepare and Perform add nothing beyond the
 * base setup.
 */
namespace Assemblies.Common.NewArrivalShelf
{
	using System.Collections;
	using System.Collections.Generic;
	using ZennoVik;
	using ZennoVik.Assemblies;
	using ZennoVik.Assemblies.Core;
	using ZennoVik.Tweens;

	public class ItemWord2 : Image, IAssemblySprite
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
			// Show and Hide both use a 0.25 s linear curve, so a fade in and a fade out mirror
			// each other in timing.
			this.FadeIn(
				0.25f,
				EaseType.linear,
				LoopType.none
			);
		}

		public void Hide()
		{
			this.FadeOut(
				0.25f,
				EaseType.linear,
				LoopType.none
			);
		}
		#endregion
	}
}
