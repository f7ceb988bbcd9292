/*
 * Holds the project-wide default dimension mode, Unity2D unless changed, in a singleton settings
 * asset whose setter calls Apply only on a real change.
 */
namespace ZennoVik.Settings {
	using UnityEngine;
	using ZennoVik;
	using ZennoVik.Assemblies;
	using ZennoVik.Utilities;

	public class MiscSetting : SettingAbstract<MiscSetting> {
		[SerializeField]
		private Assemblies.DimensionMode _defaultDimensionMode = Assemblies.DimensionMode.Unity2D;
		public Assemblies.DimensionMode defaultDimensionMode {
			get { return _defaultDimensionMode; }
			set { if (_defaultDimensionMode != value) { _defaultDimensionMode = value; Apply(); } }
		}
	}
}
