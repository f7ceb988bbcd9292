/*
 * A raw image that serves as the title screen background. It stays as prepared until Show fades it
 * in.
 */
using System.Collections;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Main.Title {
	public class Background : Image, IAssemblyRawImage {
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
		}
		/// <summary>
		/// Show only starts the base FadeIn and does not wait for it to finish.
		/// </summary>
		public void Show()
		{
			FadeIn();
		}
	}
}
