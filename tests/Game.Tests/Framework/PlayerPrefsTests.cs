/*
 * Checks that NativeDeviceManager's saved timestamp, stored in PreviewLabs.PlayerPrefs next to a
 * _HASH key, passes its check after a reload, and fails once the saved time is an hour ahead of
 * the clock.
 */
using Xunit;
using ZennoVik;
using ZennoVik.Assemblies.Components;

namespace Game.Tests.Framework
{
	public class PlayerPrefsTests : FrameworkTest
	{
		[Fact]
		public void RecordedTimestampSurvivesAReloadAndKeepsItsHash()
		{
			const string key = "ZennoVik.Assemblies.Components.NativeDeviceManager.lastRecordedTimestamp";
			// Both keys are deleted so a value left by an earlier run cannot affect the check.
			PreviewLabs.PlayerPrefs.DeleteKey(key);
			PreviewLabs.PlayerPrefs.DeleteKey(key + "_HASH");
			PreviewLabs.PlayerPrefs.Flush();
			var manager = Create<NativeDeviceManager>("NativeDeviceManager");
			long now = System.DateTime.Now.UnixTimestamp();

			manager.SaveLastRecordedTimestamp(now - 60);
			PreviewLabs.PlayerPrefs.Reload();
			Assert.True(manager.CheckLastRecordedTimestamp());

			// A clock set back behind the saved time is an unauthorized launch.
			manager.SaveLastRecordedTimestamp(now + 3600);
			PreviewLabs.PlayerPrefs.Reload();
			Assert.False(manager.CheckLastRecordedTimestamp());
		}
	}
}
