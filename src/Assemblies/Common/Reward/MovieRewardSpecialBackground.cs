/*
 * Plain colour backdrop of the special reward movie. Show fades it in over half a second, and Hide
 * fades it out and then destroys its game object, so it cannot be reused after Hide.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using UnityEngine;

namespace Assemblies.Common.Reward
{
	public class MovieRewardSpecialBackground : Image, IAssemblySprite
	{
		/* Override */
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add(delegate
			{
				return true;
			});
		}

		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}

		public void Show()
		{
			FadeIn(0.5f, EaseType.linear, LoopType.none);
		}

		public void Hide()
		{
			sequence
				.InitOrLoad("HideMovieBackgroundColor")
				.FadeOutWithWait(this, 0.5f, EaseType.linear, LoopType.none)
				.Add(delegate { Destroy(gameObject); })
				.Run();
		}
	}
}
