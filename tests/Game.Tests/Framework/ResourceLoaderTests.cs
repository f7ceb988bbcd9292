/*
 * Checks the resource loader's singleton under the simulated frame loop. The first test covers
 * audio sources it makes and a recording whose files are missing. The second covers a sprite sheet
 * prepared again after it was unloaded. The first test gathers logged exceptions while it runs;
 * the second counts reports from the prepare-finish stream.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Xunit;
using ZennoVik.Assemblies.Components;
using ZennoVik.Libraries;
using ResourceType = ZennoVik.Libraries.ResourceInformation.ResourceType;

namespace Game.Tests.Framework
{
	public class ResourceLoaderTests : FrameworkTest
	{
		/// <summary>A source made by GetAudioSource answers IsPlaying; a recording whose files are missing stays unloaded without an exception.</summary>
		[Fact]
		public void AMadeSourceIsNotPlaying_AMissingRecordingStaysUnloaded()
		{
			var exceptions = new List<string>();
			// Only exception-level entries are kept, so that loading a missing recording can log
			// without the final empty-list assertion failing.
			Application.LogCallback onLog = (message, trace, type) => { if (type == LogType.Exception) exceptions.Add(message); };
			Application.logMessageReceived += onLog;
			try {
				ResourceLoader.instance.GetAudioSource("Made", true);
				Assert.False(ResourceLoader.instance.IsPlaying("Made"));

				var recording = RecordableAudioItem.CreateInstance("NoSuchRecording");
				recording.Load();
				// One simulated second of frames lets the load finish or fail before
				// hasCompleteLoad is read.
				PlayerLoop.Run(1f);
				Assert.False(recording.hasCompleteLoad);
				Assert.Empty(exceptions);
			} finally {
				// Unhooked in finally, so a failed assertion leaves no handler attached for the
				// next test.
				Application.logMessageReceived -= onLog;
			}
		}

		/// <summary>A sprite sheet unloaded and prepared again reports the second prepare's finish.</summary>
		[Fact]
		public void AnUnloadedSpriteSheetReportsItsNextPrepare()
		{
			const string name = "Cake/Choice/Parts01";
			var loader = ResourceLoader.instance;
			int finished = 0;
			// Subscribed before PrepareSpriteSheet so that a finish reported during the call is
			// not missed.
			loader.OnPrepareFinishAsObservable(ResourceType.SpriteSheet, name).Subscribe(_ => finished++);
			loader.PrepareSpriteSheet(name);
			Assert.True(PlayerLoop.RunUntil(() => finished == 1, 5f));

			loader.UnloadSpriteSheetByName(name);
			// A fresh subscription is made after the unload, and the wait then needs the shared
			// count to reach 2.
			loader.OnPrepareFinishAsObservable(ResourceType.SpriteSheet, name).Subscribe(_ => finished++);
			loader.PrepareSpriteSheet(name);
			Assert.True(PlayerLoop.RunUntil(() => finished == 2, 5f), "the second prepare was not reported");
		}
	}
}
