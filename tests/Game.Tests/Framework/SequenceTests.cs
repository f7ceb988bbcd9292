using System.Collections.Generic;
using System.Threading.Tasks;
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

			PlayerLoop.Run(0.5f);
			Assert.Equal(new[] { "first" }, log);

			Assert.True(PlayerLoop.RunUntil(() => log.Count == 3, 2f));
			Assert.Equal(new[] { "first", "second", "third" }, log);
			Assert.InRange(secondAt - startedAt, 1f, 1.2f);
		}

		/// <summary>IsRunning tells a live loop and leaves it looping; a stop made through it ends that run and leaves the one made anew under its name.</summary>
		[Fact]
		public void IsRunningSeesALiveLoop_AStopThroughItEndsOnlyThatRun()
		{
			var assembly = Create<Plain>("Looping");
			int passes = 0;
			assembly.sequence.Init("loop", true).Add(() => passes++).Wait(0.1f).Run();
			PlayerLoop.Run(0.5f);
			Assert.True(assembly.sequence.IsRunning("loop"));
			int asked = passes;
			PlayerLoop.Run(0.5f);
			Assert.True(passes > asked + 1, "the loop stopped after IsRunning");

			// Stopped and made anew under its name in one frame, as a repeated tap does.
			assembly.sequence.Load("loop").StopImmediately();
			assembly.sequence.Remove("loop");
			int stopped = passes, restarted = 0;
			assembly.sequence.Init("loop", true).Add(() => restarted++).Wait(0.1f).Run();
			PlayerLoop.Run(0.5f);
			Assert.Equal(stopped, passes);
			Assert.True(restarted > 1);
			Assert.True(assembly.sequence.IsRunning("loop"), "the new loop lost its name");
		}

		/// <summary>Stop ends a kept loop; a kept container replays its steps when loaded and run again; a loop with no steps ends.</summary>
		[Fact]
		public void AStopEndsAKeptLoop_AKeptRunReplays_AnEmptyLoopEnds()
		{
			var assembly = Create<Plain>("Kept");
			int passes = 0;
			assembly.sequence.Init("kept", true).Add(() => passes++).Wait(0.1f).Run(true);
			PlayerLoop.Run(0.5f);
			assembly.sequence.Load("kept", true).Stop();
			PlayerLoop.Run(0.2f);
			int stopped = passes;
			PlayerLoop.Run(0.5f);
			Assert.Equal(stopped, passes);

			int once = 0;
			assembly.sequence.Init("once").Add(() => once++).Run(true);
			PlayerLoop.Run(0.2f);
			assembly.sequence.InitOrLoad("once").Add(() => once++).Run(true);
			PlayerLoop.Run(0.2f);
			Assert.Equal(2, once);

			Assert.True(Task.Run(() => { assembly.sequence.Init("empty", true).Run(); PlayerLoop.Run(0.2f); }).Wait(5000), "the empty loop never yields");
		}

		/// <summary>Remove takes out the step Add made for the callback; PlayCustom plays the clip on the named source.</summary>
		[Fact]
		public void RemoveTakesOutAnAddedStep_PlayCustomPlaysOnTheNamedSource()
		{
			var assembly = Create<Plain>("Steps");
			var log = new List<string>();
			ZennoVik.Utilities.Sequence.SequenceCallbackDelegate second = () => log.Add("second");
			assembly.sequence.Init("steps")
				.Add(() => log.Add("first"))
				.Add(second)
				.Add(() => log.Add("third"))
				.Remove(second)
				.PlayCustom("Custom", "Common/SE_button_01")
				.Run();
			PlayerLoop.Run(0.5f);
			Assert.Equal(new[] { "first", "third" }, log);
			Assert.EndsWith("Common/SE_button_01", ZennoVik.Libraries.ResourceLoader.instance.GetAudioSource("Custom")?.clip?.name);
		}
	}
}
