/*
 * Checks I18N lookups against a LocalizationSetting changed for the test. The test saves the
 * singleton's language list, default language and items, then installs four keyed items. It
 * switches languages and asserts string, int and bool lookups, their defaults and the
 * environment-suffixed key. The finally block restores the saved values so later tests see the
 * original setting.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZennoVik.Libraries;
using ZennoVik.Settings;

namespace Game.Tests.Framework
{
	public class I18NTests : FrameworkTest
	{
		static LocalizationSetting.Item Item(string key, LocalizationSetting.SupportedType type, params (SystemLanguage language, string text)[] data)
		{
			var item = new LocalizationSetting.Item { key = key, type = type };
			foreach (var (language, text) in data) {
				item.SetData(language, text);
			}
			return item;
		}

		[Fact]
		public void LookupsFollowTheLanguageAndFallBack()
		{
			var setting = LocalizationSetting.instance;
			var savedLanguages = setting.languageList;
			var savedDefault = setting.defaultLanguage;
			var savedItems = setting.localizeItemList;
			try {
				setting.languageList = new[] { SystemLanguage.English };
				setting.defaultLanguage = SystemLanguage.English;
				setting.localizeItemList = new List<LocalizationSetting.Item> {
					Item("GREETING", LocalizationSetting.SupportedType.String, (SystemLanguage.English, "Hello"), (SystemLanguage.Japanese, "こんにちは")),
					Item("URL.Production", LocalizationSetting.SupportedType.String, (SystemLanguage.English, "https://example.com/")),
					Item("LIMIT", LocalizationSetting.SupportedType.Int, (SystemLanguage.English, "12")),
					Item("ENABLED", LocalizationSetting.SupportedType.Bool, (SystemLanguage.English, "true")),
				};

				// The device language (Japanese unless GAME_LANGUAGE says otherwise) is not
				// supported here, so the setting's default language is used.
				I18N.SwitchLanguage(SystemLanguage.Unknown);
				Assert.Equal(SystemLanguage.English, I18N.currentLanguage);
				Assert.Equal(I18N.Locale.en_US, I18N.currentLocale);
				Assert.Equal("Hello", I18N.GetString("GREETING"));
				Assert.Equal("fallback", I18N.GetString("MISSING", "fallback"));
				// Release builds read the ".Production" variant of a key.
				Assert.Equal("https://example.com/", I18N.GetString("URL", "", withEnvironmentSuffix: true));
				Assert.Equal(12, I18N.GetInt("LIMIT"));
				// GREETING is a String item whose text is not a number, and the test expects the
				// given default 7 instead.
				Assert.Equal(7, I18N.GetInt("GREETING", 7));
				Assert.True(I18N.GetBool("ENABLED", false));
				// The default here is true, so this line can only pass if a missing key really
				// returns the given default.
				Assert.True(I18N.GetBool("MISSING", true));

				// languageList holds only English, yet the test expects the switch to Japanese to
				// succeed, report code ja and return the Japanese text.
				I18N.SwitchLanguage(SystemLanguage.Japanese);
				Assert.Equal("ja", I18N.currentLanguageCode);
				Assert.Equal("こんにちは", I18N.GetString("GREETING"));
			} finally {
				setting.languageList = savedLanguages;
				setting.defaultLanguage = savedDefault;
				setting.localizeItemList = savedItems;
				// Switching to Unknown again puts I18N back on the language derived from the
				// restored setting, as the test's first switch did.
				I18N.SwitchLanguage(SystemLanguage.Unknown);
			}
		}
	}
}
