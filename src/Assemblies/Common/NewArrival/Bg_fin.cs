/*
 * Raw image that, once performed, spins a full turn every 10 seconds in an endless linear loop;
 * Show fades it in over 0.25 s.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Common.NewArrival
{
	public class Bg_fin : Image, IAssemblyRawImage
	{
		public override void Prepare()
		{
			base.Prepare();
			this.onPrepareDelegateList.Add (() => {
				return true;
			});
		}
		public override IEnumerator Perform()
		{
			yield return base.StartCoroutine (base.Perform ());
			this.RotateByZ (360.0f, 10.0f, EaseType.linear, LoopType.loop);
		}

		public void Show(){
			FadeIn(0.25f, EaseType.easeInOutSine);
		}

		public void Hide(){
			// Fades out over 0.25 s and then destroys the game object, so Show cannot be used
			// afterward.
			sequence.InitOrLoad("HideBackground")
				.FadeOutWithWait(this, 0.25f, EaseType.easeInOutSine)
				.Add(() => {
					Destroy(gameObject);
				})
				.Run();
		}
	}
}
