/*
 * Keeps two channel URL strings in a singleton settings asset, both empty by default; each setter
 * compares by string value and calls Apply only when the text changes.
 */
namespace ZennoVik.Settings {
	using ZennoVik;
	using ZennoVik.Utilities;

	public class SlackSetting : SettingAbstract<SlackSetting> {
		[UnityEngine.SerializeField]private string _channelURLBuild = string.Empty;
		public string channelURLBuild {
			get { return _channelURLBuild; }
			set { if (_channelURLBuild != value) { _channelURLBuild = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private string _channelURLDeployGate = string.Empty;
		public string channelURLDeployGate {
			get { return _channelURLDeployGate; }
			set { if (_channelURLDeployGate != value) { _channelURLDeployGate = value; Apply(); } }
		}
	}
}
