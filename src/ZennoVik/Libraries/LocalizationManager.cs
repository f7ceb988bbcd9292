/*
 * Holds typed localization values loaded from the LocalizationSetting item list and serves them by
 * key, with a fallback default. Load parses each item into one of four dictionaries by its
 * declared type and records the key in a per-type key list. Lookups check that list first, then
 * read the matching dictionary. The lazily created singleton loads once on first access, and
 * Reload clears everything before loading again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using ZennoVik.Settings;

namespace ZennoVik.Libraries
{
	public class LocalizationManager
	{
		private Dictionary<string, string> _localizationMapString;
		private Dictionary<string, int> _localizationMapInt;
		private Dictionary<string, float> _localizationMapFloat;
		private Dictionary<string, bool> _localizationMapBool;

		/// <summary>
		/// Maps each of the four supported types to the keys loaded for it. Any other T is absent
		/// here, so CheckKey and HasKey throw KeyNotFoundException for it.
		/// </summary>
		private Dictionary<Type, List<string>> _localizationKeyListMap;

		private static LocalizationManager _instance;
		
		public LocalizationManager() : base()
		{
			_localizationMapString = new Dictionary<string, string>();
			_localizationMapInt = new Dictionary<string, int>();
			_localizationMapFloat = new Dictionary<string, float>();
			_localizationMapBool = new Dictionary<string, bool>();

			_localizationKeyListMap = new Dictionary<Type, List<string>>() {
				{ typeof(string), new List<string>() },
				{ typeof(int), new List<string>() },
				{ typeof(float), new List<string>() },
				{ typeof(bool), new List<string>() }
			};
		}
		
		public static LocalizationManager instance {
			get {
				if (null == _instance) {
					_instance = new LocalizationManager();
					_instance.Initialize();
				}
				
				return _instance;
			}
		}
		
		private void Initialize()
		{
			Reload();
		}
		
		public void Reload()
		{
			Reset();
			Load();
		}
		
		/// <summary>
		/// Load alone does not clear anything, so calling it twice appends each key to its list
		/// again while the dictionary value is overwritten; Reload pairs it with Reset. For a key
		/// that appears twice in the item list, the last item's value wins.
		/// </summary>
		public void Load()
		{
			Type typeString = typeof(string);
			Type typeInt = typeof(int);
			Type typeFloat = typeof(float);
			Type typeBool = typeof(bool);
			
			foreach (LocalizationSetting.Item item in ZennoVik.Settings.SettingAbstract<LocalizationSetting>.instance.localizeItemList)
			{
				// Items whose type matches none of these cases are skipped.
				switch (item.type) {
					case LocalizationSetting.SupportedType.String:
						_localizationMapString[item.key] = item.GetData();
						
						_localizationKeyListMap[typeString].Add(item.key);
						break;
						
					case LocalizationSetting.SupportedType.Int:
						int intValue = 0;
						// A failed parse stores the default, because TryParse sets the out value
						// to 0 on failure; "abc" becomes 0. The same holds for float, and bool
						// falls back to false.
						int.TryParse(item.GetData(), out intValue);
						
						_localizationMapInt[item.key] = intValue;
						
						_localizationKeyListMap[typeInt].Add(item.key);
						break;
						
					case LocalizationSetting.SupportedType.Float:
						float floatValue = 0;
						float.TryParse(item.GetData(), out floatValue);
						
						_localizationMapFloat[item.key] = floatValue;
						
						_localizationKeyListMap[typeFloat].Add(item.key);
						break;
						
					case LocalizationSetting.SupportedType.Bool:
						bool boolValue = false;
						bool.TryParse(item.GetData(), out boolValue);
						
						_localizationMapBool[item.key] = boolValue;
						
						_localizationKeyListMap[typeBool].Add(item.key);
						break;
				}
			}
		}
		
		public void Reset()
		{
			// Replaces the collections with new ones rather than clearing the existing ones.
			_localizationMapString = new Dictionary<string, string>();
			_localizationMapInt = new Dictionary<string, int>();
			_localizationMapFloat = new Dictionary<string, float>();
			_localizationMapBool = new Dictionary<string, bool>();
			
			_localizationKeyListMap = new Dictionary<Type, List<string>>() {
				{ typeof(string), new List<string>() },
				{ typeof(int), new List<string>() },
				{ typeof(float), new List<string>() },
				{ typeof(bool), new List<string>() }
			};
		}
		
		/// <summary>
		/// Returns the same result as HasKey; hasDefaultValue does not change it.
		/// </summary>
		public bool CheckKey<T>(string key, bool hasDefaultValue = false)
		{
			if (! _localizationKeyListMap[typeof(T)].Contains(key)) {
				return false;
			}
			
			return true;
		}
		
		public bool HasKey<T>(string key) {
			return _localizationKeyListMap[typeof(T)].Contains(key);
		}
		
		/// <summary>
		/// Missing keys return the default instead of throwing.
		/// </summary>
		public string GetString(string key, string defaultValue = null) {
			if (! CheckKey<string>(key, null == defaultValue ? false : true)) {
				return defaultValue;
			}

			// Reached only after the key list check; Load fills the list and the dictionary
			// together, so the indexer finds the key.
			return _localizationMapString[key];
		}
		
		public int GetInt(string key, int defaultValue = 0) {
				if (! CheckKey<int>(key, 0 == defaultValue ? false : true)) {
					return defaultValue;
				}

				return _localizationMapInt[key];
		}
		
		public float GetFloat(string key, float defaultValue = 0.0f) {
				if (! CheckKey<float>(key, 0.0f == defaultValue ? false : true)) {
					return defaultValue;
				}

				return _localizationMapFloat[key];
		}
		
		public bool GetBool(string key, bool defaultValue = false) {
				if (! CheckKey<bool>(key, defaultValue)) {
					return defaultValue;
				}

				return _localizationMapBool[key];
		}
	}
}
