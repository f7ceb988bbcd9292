/*
 * Shows a decoration image, used both as the drag copy spawned by the palette pieces and as the
 * cake items that FinishPhase dims and CorrectSequence blinks.
 */
using System.Collections;
using UnityEngine;
using ZennoVik;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;
using ZennoVik.Tweens;

namespace Assemblies.Cake.Decoration
{
	public class DecoImage : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public override void Prepare()
		{
			base.Prepare();
			
			onPrepareDelegateList.Add(delegate() {				
				return true;
			});
		}
		
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());
		}
		
		/// <summary>
		/// Blinks with five 0.1 s fades that end visible, waits 1 s and spawns correct stars. After
		/// another second it returns alpha to 0.2, the dimmed level FinishPhase set.
		/// </summary>
		public void StartCorrectEffect()
		{
			sequence.Init("blink")
				.FadeInWithWait(this, 0.1f, EaseType.linear)
				.FadeOutWithWait(this, 0.1f, EaseType.linear)
				.FadeInWithWait(this, 0.1f, EaseType.linear)
				.FadeOutWithWait(this, 0.1f, EaseType.linear)
				.FadeInWithWait(this, 0.1f, EaseType.linear)
				.Wait(1.0f)
				.Add(()=>{Instantiate<ParticleCorrectStars>();})
				.Wait(1.0f)
				.Add(()=>{alpha = 0.2f;})
				.Run();
		}
	}
}
