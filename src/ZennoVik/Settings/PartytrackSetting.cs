/*
 * Stores an app id and an API key string for iOS and for Android in a singleton settings asset
 * loaded or created through the inherited instance property; all four start empty.
 */
namespace ZennoVik.Settings {
	using ZennoVik;
	using ZennoVik.Utilities;

	public class PartytrackSetting : SettingAbstract<PartytrackSetting> {
		[UnityEngine.SerializeField]private string _appId_iOS = string.Empty;
		public string appId_iOS {
			get { return _appId_iOS; }
			// String != compares by value, so assigning equal text skips Apply.
			set { if (_appId_iOS != value) { _appId_iOS = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private string _apiKey_iOS = string.Empty;
		public string apiKey_iOS {
			get { return _apiKey_iOS; }
			set { if (_apiKey_iOS != value) { _apiKey_iOS = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private string _appId_Android = string.Empty;
		public string appId_Android {
			get { return _appId_Android; }
			set { if (_appId_Android != value) { _appId_Android = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private string _apiKey_Android = string.Empty;
		public string apiKey_Android {
			get { return _apiKey_Android; }
			set { if (_apiKey_Android != value) { _apiKey_Android = value; Apply(); } }
		}
	}
}
