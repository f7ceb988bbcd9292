/*
 * A sprite that, once the base Perform finishes, starts a looping "Blink" sequence which tweens
 * its alpha between 0.5 and 1.0 with a sine ease.
 */
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;
using System.Collections;

namespace Assemblies.Common.Download {
	public class LabelDownloading : Image,IAssemblySprite {
		public LabelDownloading() {}
		public override void Prepare() {
			base.Prepare();
			onPrepareDelegateList.Add(()=> {
				return true;
			});
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
			// The sequence loops ping-pong, so the alpha keeps going back and forth until the
			// sequence is stopped elsewhere.
			sequence.InitOrLoad("Blink", true).
				AlphaToWithWait(this, 0.5f , 1.0f, EaseType.easeInOutSine, LoopType.pingPong)
				.Run();
		}
	}
}
