namespace ZennoVik.Settings {
	using UnityEngine;
	using ZennoVik;
	using ZennoVik.Assemblies;
	using ZennoVik.Utilities;

	/// <summary>
	/// Settings asset holding the dimension mode used by default.
	/// </summary>
	public class MiscSetting : SettingAbstract<MiscSetting> {
		[SerializeField]
		private DimensionMode _defaultDimensionMode = DimensionMode.Unity2D;
		public DimensionMode defaultDimensionMode {
			get { return _defaultDimensionMode; }
			set { if (_defaultDimensionMode != value) { _defaultDimensionMode = value; Apply(); } }
		}
	}
}
