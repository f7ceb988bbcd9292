using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
	public class SequenceTests : FrameworkTest
	{
		[Fact]
		public void StepsRunInOrderAndWaitOnSimulatedTime()
		{
			var assembly = Create<Plain>("Sequenced");
			var log = new List<string>();
			float secondAt = -1f;
			assembly.sequence.Init("steps")
				.Add(() => log.Add("first"))
				.Wait(1f)
				.Add(() => { log.Add("second"); secondAt = Time.time; })
				.Add(() => log.Add("third"))
				.Run();
			float startedAt = Time.time;

			// Half a second in, the one-second wait still holds back the second step.
			PlayerLoop.Run(0.5f);
			Assert.Equal(new[] { "first" }, log);

			Assert.True(PlayerLoop.RunUntil(() => log.Count == 3, 2f));
			Assert.Equal(new[] { "first", "second", "third" }, log);
			// The second step runs at least one second after Run, allowing up to 0.2 s of frame
			// steps.
			Assert.InRange(secondAt - startedAt, 1f, 1.2f);
		}
	}
}
