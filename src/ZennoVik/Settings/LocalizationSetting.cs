/*
 * Keeps the project's localization table as a singleton settings asset: a default language, the
 * list of supported languages, and a list of keyed items that each hold one string per language.
 * Items keep their per-language strings in a Dictionary, which Unity cannot serialize, so each
 * item copies it into two parallel lists before saving and rebuilds it after loading. The language
 * helpers walk every item, and item edits call Apply on the shared LocalizationSetting instance,
 * not on a passed-in owner.
 */
namespace ZennoVik.Settings {
	using UnityEngine;
	using System;
	using System.Linq;
	using System.Collections.Generic;
	
	using ZennoVik;
	using ZennoVik.Libraries;
	using ZennoVik.Utilities;

	public class LocalizationSetting : SettingAbstract<LocalizationSetting> {
		[SerializeField]private SystemLanguage _defaultLanguage = SystemLanguage.Unknown;
		public SystemLanguage defaultLanguage {
			get { return _defaultLanguage; }
			// Apply runs only when the value differs.
			set { if (_defaultLanguage != value) { _defaultLanguage = value; Apply(); } }
		}

		[SerializeField]private SystemLanguage[] _languageList = new SystemLanguage[]{};
		public SystemLanguage[] languageList {
			get { return _languageList; }
			// Arrays compare by reference, so assigning a new array with the same contents still
			// triggers Apply.
			set { if (_languageList != value) { _languageList = value; Apply(); } }
		}

		[SerializeField]private List<Item> _localizeItemList = new List<Item>();
		public List<Item> localizeItemList {
			get { return _localizeItemList; }
			// No change check here, so every assignment calls Apply.
			set { _localizeItemList = value; Apply(); }
		}

		/// <summary>
		/// Writes an empty string for the language into every item, overwriting any text it already
		/// had; languageList itself is left unchanged.
		/// </summary>
		public void AddLanguage(SystemLanguage language) {
#pragma warning disable
			localizeItemList.ForEach((x) => {
				x.SetData(language, string.Empty);
			});
#pragma warning restore
		}

		/// <summary>
		/// Items without an entry for the language are skipped.
		/// </summary>
		public void RemoveLanguage(SystemLanguage language) {
#pragma warning disable
			localizeItemList.ForEach((x) => {
				x.RemoveData(language);
			});
#pragma warning restore
		}

		/// <summary>
		/// RemoveAt throws ArgumentOutOfRangeException for an index outside the list; item data for
		/// that language stays in place.
		/// </summary>
		public void RemoveLanguageAtIndex(int index) {
			var languageList = new List<SystemLanguage>(this.languageList);
			languageList.RemoveAt(index);

			// Assigning a new array makes the setter see a different reference and call Apply.
			this.languageList = languageList.ToArray();
		}

		public bool HasLanguage(SystemLanguage language) {
			return languageList.Contains(language);
		}

		[Serializable]
		public class Item : ISerializationCallbackReceiver {
			public const SupportedType DEFAULT_TYPE = SupportedType.String;

			[SerializeField]private string _key = string.Empty;
			public string key {
				get { return _key; }
				set { if (_key != value) { _key = value; } }
			}

			[SerializeField]private SupportedType _type = SupportedType.String;
			public SupportedType type {
				get { return _type; }
				// Changing the type wipes the stored values through Clear.
				set { if (_type != value) { _type = value; Clear(); } }
			}

			[SerializeField]private List<SystemLanguage> _dataKeyList = new List<SystemLanguage>();
			[SerializeField]private List<string> _dataValueList = new List<string>();
			private Dictionary<SystemLanguage, string> _dataMap = new Dictionary<SystemLanguage, string>();
			public Dictionary<SystemLanguage, string> dataMap {
				get { return _dataMap; }
				set { if (_dataMap != value) { _dataMap = value; } }
			}

			/// <summary>
			/// Keys and Values of one Dictionary enumerate in matching order, so index i of both
			/// lists belongs to the same entry.
			/// </summary>
			public void OnBeforeSerialize() {
				_dataKeyList = _dataMap.Keys.ToList();
				_dataValueList = _dataMap.Values.ToList();
			}

			public void OnAfterDeserialize() {
#pragma warning disable
				// Pairs each key with the value at the same index, so both lists must be the same
				// length; ToDictionary throws on a repeated key.
				_dataMap = _dataKeyList.Select((x, index) => {
					return new KeyValuePair<SystemLanguage, string> (_dataKeyList [index], _dataValueList [index]);
				}).ToDictionary(pair => pair.Key, pair => pair.Value);
#pragma warning restore
				
				// The lists are only a save format and are emptied once the map is rebuilt.
				_dataKeyList.Clear();
				_dataValueList.Clear();
			}

			public string GetData() {
				return GetData (I18N.currentLanguage);
			}
			/// <summary>
			/// Returns null when the language has no entry, and also when Clear set its entry to
			/// null.
			/// </summary>
			public string GetData(SystemLanguage systemLanguage) {
				if (!_dataMap.ContainsKey(systemLanguage)) {
					return null;
				}
				return _dataMap [systemLanguage];
			}

			public void SetData(object value) {
				SetData(I18N.currentLanguage, value);

				instance.Apply();
			}
			public void SetData(SystemLanguage systemLanguage, object value) {
				// Null is stored as an empty string, other values by ToString: 42 becomes "42",
				// true becomes "True".
				_dataMap [systemLanguage] = value != null ? value.ToString() : string.Empty;
				
				instance.Apply();
			}

			public void RemoveData(SystemLanguage systemLanguage) {
				if (!_dataMap.ContainsKey(systemLanguage)) {
					return;
				}
				_dataMap.Remove (systemLanguage);
				
				instance.Apply();
			}

			/// <summary>
			/// Entries are set to null rather than removed, so ContainsKey stays true; languages
			/// missing from languageList keep their old text.
			/// </summary>
			public void Clear() {
				foreach (var language in instance.languageList) {
					_dataMap [language] = null;
				}

				instance.Apply ();
			}
		}

		public enum SupportedType {
			String,
			Int,
			Float,
			Bool,
		}
	}
}
