/*
 * Resolves the app's current language lazily and answers typed localized lookups. currentLanguage
 * falls back from the device language to the configured default, and currentLocale maps it through
 * languageLocaleMap. The language and country codes are cut from the locale's enum name. Each
 * result is cached in a static field until SwitchLanguage clears it. Lookups add optional
 * environment and platform suffixes in CreateKey and forward to LocalizationManager.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using ZennoVik.Settings;

namespace ZennoVik.Libraries
{
	/// <summary>
	/// I18N(国際化)ヘルパークラス
	/// </summary>
	public static class I18N
	{
		public const string PLAYER_PREF_KEY_LANGUAGE = "language";
		public enum Locale
		{
			Unknown,
			ja_JP,
			en_US,
			ko_KR,
			zh_CN,
			zh_TW,
			zh_HK,
		}

		/// <summary>
		/// Only Japanese and English are mapped. Looking up any other language through the indexer,
		/// as localeList and currentLocale do, throws KeyNotFoundException.
		/// </summary>
		public static Dictionary<SystemLanguage, Locale> languageLocaleMap = new Dictionary<SystemLanguage, Locale>() {
			{SystemLanguage.Japanese, Locale.ja_JP},
			{SystemLanguage.English, Locale.en_US},
		};
		private static List<string> _localeList;

		/// <summary>
		/// サポート言語のリスト
		/// </summary>
		public static List<string> localeList
		{
			get {
				// The list is built once from the configured language list and is never rebuilt,
				// not even by SwitchLanguage. For example, Japanese then English gives "ja_JP",
				// "en_US".
				if (_localeList == null) {
					_localeList = new List<string>();
					foreach (SystemLanguage language in LocalizationSetting.instance.languageList) {
						_localeList.Add(languageLocaleMap[language].ToString());
					}
				}
				return _localeList;
			}
		}


		private static SystemLanguage _currentLanguage = SystemLanguage.Unknown;
		public static SystemLanguage currentLanguage
		{
			get {
				// Unknown means "not yet resolved", so assigning Unknown through the setter makes
				// the next read detect the language again.
				if (_currentLanguage == SystemLanguage.Unknown) {
					// 言語設定が未設定の場合は、端末のデフォルト言語を設定
					SystemLanguage detectLanguage = Application.systemLanguage;
					if (LocalizationSetting.instance.HasLanguage(detectLanguage)) {
						_currentLanguage = detectLanguage;
					} else {
						// デフォルト言語を使用
						_currentLanguage = LocalizationSetting.instance.defaultLanguage;
					}
				}
				return _currentLanguage;
			}

			set {
				_currentLanguage = value;
			}
		}


		/// <summary>
		/// 現在選択中の使用言語
		/// </summary>
		private static Locale _currentLocale = Locale.Unknown;
		public static Locale currentLocale
		{
			get {
				if (_currentLocale == Locale.Unknown) {
					// Reading currentLanguage here may itself trigger language detection first.
					_currentLocale = languageLocaleMap[currentLanguage];
				}
				return _currentLocale;
			}

			set {
				_currentLocale = value;
			}
		}


		/// <summary>
		/// 現在選択中の使用言語のロケールコード(ハイフン区切りのProperty List形式)
		/// (ja, en, zh等)
		/// </summary>
		private static string _currentLanguageCode = string.Empty;
		public static string currentLanguageCode
		{
			get {
				// 言語名を取得していない場合
				if (string.IsNullOrEmpty(_currentLanguageCode)) {
					// For example, ja_JP gives "ja". A name that does not match, such as Unknown,
					// leaves group 1 empty, so the cache stays empty and the match runs again on
					// every read.
					Match match = Regex.Match(currentLocale.ToString(), @"^([a-z]{2})_[A-Z]{2}$");
					_currentLanguageCode = match.Groups[1].Value;
				}
				return _currentLanguageCode;
			}

			set {
				_currentLanguageCode = value;
			}
		}

		/// <summary>
		/// 現在選択中の使用言語のロケールコード(ハイフン区切りのProperty List形式)
		/// (JP, US, ZH等)
		/// </summary>
		private static string _currentCountryCode = string.Empty;
		public static string currentCountryCode
		{
			get {
				// 言語名を取得していない場合
				if (string.IsNullOrEmpty(_currentCountryCode)) {
					// For example, zh_TW gives "TW" and zh_HK gives "HK".
					Match match = Regex.Match(currentLocale.ToString(), @"^[a-z]{2}_([A-Z]{2})$");
					_currentCountryCode = match.Groups[1].Value;
				}
				return _currentCountryCode;
			}

			set {
				_currentCountryCode = value;
			}
		}

		/// <summary>
		/// 文字列型
		/// </summary>
		public static bool HasString(string key, bool withEnvironmentSuffix = false, bool withPlatformSuffix = false)
		{
			return LocalizationManager.instance.HasKey<string>(CreateKey(key, withEnvironmentSuffix, withPlatformSuffix));
		}

		public static string GetString(string key, string defaultValue = "", bool withEnvironmentSuffix = false, bool withPlatformSuffix = false)
		{
			return LocalizationManager.instance.GetString(CreateKey(key, withEnvironmentSuffix, withPlatformSuffix), defaultValue);
		}

		/// <summary>
		/// 整数型
		/// </summary>
		public static bool HasInt(string key, bool withEnvironmentSuffix = false, bool withPlatformSuffix = false)
		{
			return LocalizationManager.instance.HasKey<int>(CreateKey(key, withEnvironmentSuffix, withPlatformSuffix));
		}

		public static int GetInt(string key, int defaultValue = 0, bool withEnvironmentSuffix = false, bool withPlatformSuffix = false)
		{
			return LocalizationManager.instance.GetInt(CreateKey(key, withEnvironmentSuffix, withPlatformSuffix), defaultValue);
		}

		/// <summary>
		/// 浮動小数点数型
		/// </summary>
		public static bool HasFloat(string key, bool withEnvironmentSuffix = false, bool withPlatformSuffix = false)
		{
			return LocalizationManager.instance.HasKey<float>(CreateKey(key, withEnvironmentSuffix, withPlatformSuffix));
		}

		public static float GetFloat(string key, float defaultValue = 0.0f, bool withEnvironmentSuffix = false, bool withPlatformSuffix = false)
		{
			return LocalizationManager.instance.GetFloat(CreateKey(key, withEnvironmentSuffix, withPlatformSuffix), defaultValue);
		}

		/// <summary>
		/// 真偽値型
		/// </summary>
		public static bool HasBool(string key, bool withEnvironmentSuffix = false, bool withPlatformSuffix = false)
		{
			return LocalizationManager.instance.HasKey<bool>(CreateKey(key, withEnvironmentSuffix, withPlatformSuffix));
		}

		/// <summary>
		/// Unlike the other getters, defaultValue has no default here and must be passed.
		/// </summary>
		public static bool GetBool(string key, bool defaultValue, bool withEnvironmentSuffix = false, bool withPlatformSuffix = false)
		{
			return LocalizationManager.instance.GetBool(CreateKey(key, withEnvironmentSuffix, withPlatformSuffix), defaultValue);
		}
		

		
		/// <summary>
		/// サフィックス付きキーを生成
		/// </summary>
		/// <returns>The key.</returns>
		/// <param name="key">Key.</param>
		/// <param name="withEnvironmentSuffix">開発/本番環境キーを返すかどうか.</param>
		/// <param name="withPlatformSuffix">プラットフォーム独自キーを返すかどうか.</param>
		private static string CreateKey(string key, bool withEnvironmentSuffix, bool withPlatformSuffix)
		{
			// 開発/本番環境用の文言を参照するかどうか
			if (withEnvironmentSuffix) {
				// isDebugBuild is true in the Editor and in development builds, so those read the
				// .Staging key.
				if (Debug.isDebugBuild) {
					//「.Staging」を追加
					key += ".Staging";
				} else {
					//「Production」を追加
					key += ".Production";
				}
			}

			// プラットフォーム別の文言を参照するかどうか
			if (withPlatformSuffix) {
				switch (Application.platform) {
				case RuntimePlatform.IPhonePlayer:
					key += ".iOS";
					break;
				case RuntimePlatform.tvOS:
					key += ".tvOS";
					break;
				case RuntimePlatform.Android:
					key += ".Android";
					break;
				// Any platform not listed, standalone players included, gets ".Editor". For
				// example, key "title" with both flags set on a release Android build becomes
				// "title.Production.Android".
				default:
					key += ".Editor";
					break;
				}
			}

			return key;
		}


		/// <summary>
		/// 指定した言語に切り替える
		/// </summary>
		/// <param name="language">Language to switch.</param>
		public static void SwitchLanguage(SystemLanguage language)
		{
			// The caches are cleared before the new language is stored, so the next reads
			// recompute the locale and both codes from it. Reload runs last, once that state is in
			// place.
			currentLocale = Locale.Unknown;
			currentLanguageCode = string.Empty;
			currentCountryCode = string.Empty;
			currentLanguage = language;
			LocalizationManager.instance.Reload();
		}
	}
}
