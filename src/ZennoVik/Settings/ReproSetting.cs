/*
 * Stores one application token string in a singleton settings asset, calling Apply only when a
 * different value is assigned.
 */
namespace ZennoVik.Settings {
	using ZennoVik;
	using ZennoVik.Utilities;

	public class ReproSetting : SettingAbstract<ReproSetting> {
		[UnityEngine.SerializeField]private string _applicationToken = string.Empty;
		public string applicationToken {
			get { return _applicationToken; }
			set { if (_applicationToken != value) { _applicationToken = value; Apply(); } }
		}
	}
}
