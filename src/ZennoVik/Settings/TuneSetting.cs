/*
 * Holds an advertiser ID, a conversion key and a default purchase event name as strings in a
 * singleton settings asset, loaded or created through the inherited instance property. All three
 * start empty, and each setter calls Apply only when the new string differs.
 */
namespace ZennoVik.Settings {
	using ZennoVik;
	using ZennoVik.Utilities;

	public class TuneSetting : SettingAbstract<TuneSetting> {
		[UnityEngine.SerializeField]private string _advertiserID = string.Empty;
		public string advertiserID {
			get { return _advertiserID; }
			set { if (_advertiserID != value) { _advertiserID = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private string _conversionKey = string.Empty;
		public string conversionKey {
			get { return _conversionKey; }
			set { if (_conversionKey != value) { _conversionKey = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private string _defaultEventNamePurchase = string.Empty;
		public string defaultEventNamePurchase {
			get { return _defaultEventNamePurchase; }
			set { if (_defaultEventNamePurchase != value) { _defaultEventNamePurchase = value; Apply(); } }
		}
	}
}
