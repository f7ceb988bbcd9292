namespace ZennoVik.Settings {
	using UnityEngine;

	using ZennoVik;
	using ZennoVik.Utilities;
	

	#if UNITY_EDITOR
	using UnityEditor;
	#endif

	public abstract class SettingAbstract<T> : ScriptableObject where T : SettingAbstract<T> {
		public const string SETTING_BASE_DIRECTORY = "Resources";
		public const string SETTING_DIRECTORY = "Settings";
		public const string SETTING_EXTENSION = ".asset";

		private static T _instance;

		protected SettingAbstract () {
		}

		public static T instance {
			get {
				if (null == _instance) {
					_instance = Resources.Load(StringExtension.Sprintf("{0}/{1}", SETTING_DIRECTORY, typeof(T).Name)) as T;

					if (null == _instance) {
						_instance = ScriptableObject.CreateInstance<T> ();
						#if UNITY_EDITOR
						_instance.PrepareDirectory();
						_instance.CreateAsset();
						Debug.LogWarning(StringExtension.Sprintf("{0} is created as [{1}]", typeof(T).ToString(), _instance.name));
						#endif
					}
				}
				return _instance;
			}
		}

		private void PrepareDirectory() {
		}

		private void CreateAsset() {
		}

		protected void Apply() {
		}
	}
}
