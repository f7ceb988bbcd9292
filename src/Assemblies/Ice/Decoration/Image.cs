/*
 * A decoration image that can also play a success effect: it blinks, spawns star particles on
 * itself and then stays dimmed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ZennoVik;
using ZennoVik.Behaviours;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using ZennoVik.Assemblies.Core;
using ZennoVik.Assemblies.Components;

namespace Assemblies.Ice.Decoration
{
	public class Image : ZennoVik.Assemblies.Core.Image, IAssemblySprite
	{
		public
		Image() : base()
		{
		}
		public override void Prepare()
		{
			base.Prepare();
			onPrepareDelegateList.Add( delegate() {
				return true;
			} );
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine( base.Perform() );
		}
		public void StartCorrectEffect()
		{
			// Three fade-ins and two fade-outs of 0.1 s each leave the image visible after about
			// 0.5 s. The stars appear 1 s later, and alpha drops to 0.2 after another 1 s.
			sequence
			.Init( "blink", false )
				.FadeInWithWait( this, 0.1f, EaseType.linear )
				.FadeOutWithWait( this, 0.1f, EaseType.linear )
				.FadeInWithWait( this, 0.1f, EaseType.linear )
				.FadeOutWithWait( this, 0.1f, EaseType.linear )
				.FadeInWithWait( this, 0.1f, EaseType.linear )
			.Wait( 1.0f )
			.Add( delegate() {
				this.Instantiate<ParticleCorrectStars>();
			} )
			.Wait( 1.0f )
			.Add( delegate() {
				alpha = 0.2f;
			} )
			.Run();
		}
	}
}
