/*
 * Starts an easeInQuad move along x and a scale change over one second on a test component. Both
 * are sampled at half time. The test then waits for the tween references to become null and checks
 * the end values on the component and its transform.
 */
using UnityEngine;
using Xunit;
using ZennoVik.Tweens;

namespace Game.Tests.Framework
{
	public class TweenTests : FrameworkTest
	{
		[Fact]
		public void MovesAndScalesReachTheirEndValuesAlongTheEasing()
		{
			var assembly = Create<Plain>("Tweened");
			assembly.position = new Vector3(0f, 50f, 0f);

			var move = assembly.MoveToX(100f, 1f, EaseType.easeInQuad);
			var scale = assembly.ScaleBy(2f, 3f, 1f, 1f);
			Assert.NotNull(move);

			PlayerLoop.Run(0.5f);
			// easeInQuad is a quarter of the way at half time; linear is half.
			Assert.InRange(assembly.position.x, 20f, 30f);
			Assert.InRange(assembly.scale.y, 1.9f, 2.1f);

			Assert.True(PlayerLoop.RunUntil(() => move == null && scale == null, 2f));
			Assert.Equal(new Vector3(100f, 50f, 0f), assembly.position);
			Assert.Equal(new Vector3(2f, 3f, 1f), assembly.scale);
			Assert.Equal(new Vector3(2f, 3f, 1f), assembly.transform.localScale);
			Assert.Null(assembly.GetComponent<PositionX>());
		}
	}
}
