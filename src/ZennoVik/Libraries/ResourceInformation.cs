/*
 * Describes one loadable asset: how it is loaded, its resource type, name, version, locale and
 * mask flag, and the URLs and paths derived from them. An instance is built from explicit fields,
 * from a tab-separated string via Deserialize, or by parsing an editor asset path. In the
 * asset-path case the version is found by scanning version folders on disk. Each route ends in
 * Initialize, which derives baseName and then prefabPath for the URL and asset-name builders. The
 * base URLs come from BuildSetting, chosen by the CDN flag and the debug-build state, and end in
 * the application ID.
 */
using System;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;

using UnityEngine;
using Application = UnityEngine.Application;

using UniRx;

using ZennoVik.Settings;
using ZennoVik.Utilities;

namespace ZennoVik.Libraries
{
	public class ResourceInformation
	{
		public enum LoadType
		{
			/// <summary>
			/// Numbering starts at 1, so 0 means no load type was found; InitializeByAssetPath
			/// throws in that case.
			/// </summary>
			IncludeBinary = 1,
			AssetArchive,
			AssetBundle
		}

		public enum ResourceType
		{
			SpriteSheet = 1,
			RawImage,
			AudioItem,
			Font,
			Particle,
			Text,
			Animation
		}
		
		/// <summary>
		/// Folder name per type, used by DeterminateBaseName. ASSET_PREFIX_MAP differs only for
		/// Animation, which points to "Animations/Prefab".
		/// </summary>
		public static System.Collections.Generic.Dictionary<ResourceType, string> DIRECTORY_NAME_MAP = new System.Collections.Generic.Dictionary<ResourceType, string>() {
			{ ResourceType.SpriteSheet, "SpriteSheets" },
			{ ResourceType.RawImage, "RawImages" },
			{ ResourceType.AudioItem, "AudioItems" },
			{ ResourceType.Font, "Fonts" },
			{ ResourceType.Particle, "Particles" },
			{ ResourceType.Text, "Texts" },
			{ ResourceType.Animation, "Animations" }
		};

		public static System.Collections.Generic.Dictionary<ResourceType, string> ASSET_PREFIX_MAP = new System.Collections.Generic.Dictionary<ResourceType, string>() {
			{ ResourceType.SpriteSheet, "SpriteSheets" },
			{ ResourceType.RawImage, "RawImages" },
			{ ResourceType.AudioItem, "AudioItems" },
			{ ResourceType.Font, "Fonts" },
			{ ResourceType.Particle, "Particles" },
			{ ResourceType.Text, "Texts" },
			{ ResourceType.Animation, "Animations/Prefab" }
		};

		/// <summary>
		/// Caches for the base URL properties, filled on first read.
		/// </summary>
		private string _baseAssetArchiveURL = string.Empty;
		private string _baseAssetBundleURL = string.Empty;
		private string _localePatternString = string.Empty;

		public LoadType loadType { get; set; }
		public ResourceType resourceType { get; set; }
		public string name { get; set; }
		public int version { get; set; }

		public bool localized { get; set; }
		public bool hasMask { get; set; }
		public I18N.Locale locale { get; set; }

		public string baseName { get; set; }
		public string prefabPath { get; set; }

		public int applicationId { get; set; }

		public ResourceInformation()
		{
		}

		/// <summary>
		/// Parses an editor asset path and throws ZennoVikException when it lies outside the three
		/// Resources folders.
		/// </summary>
		public ResourceInformation(string platformName, string assetPath)
		{
			InitializeByAssetPath(platformName, assetPath);
		}

		public ResourceInformation(LoadType loadType, ResourceType resourceType,
							string name, I18N.Locale locale, bool hasMask, int version)
                                : this(loadType, resourceType, name, locale, hasMask, version, SettingAbstract<ZennoVikSetting>.instance.ksApplicationId)
		{
		}

		public ResourceInformation(LoadType loadType, ResourceType resourceType,
								string name, I18N.Locale locale, bool hasMask, int version, int applicationId)
		{
			this.loadType = loadType;
			this.resourceType = resourceType;
			this.name = name;
			this.locale = locale;
			// Any locale other than Unknown marks the resource as localized.
			this.localized = (locale != I18N.Locale.Unknown) ? true : false;
			this.hasMask = hasMask;
			this.version = version;

			this.applicationId = applicationId;
			
			Initialize();
		}

		/// <summary>
		/// Joins the type number, name and application ID with tabs; SpriteSheet, "Title", 12 gives
		/// "1", "Title", "12" separated by tabs.
		/// </summary>
		public string key {
			get {
				return GenerateKey(resourceType, name, applicationId);
			}
		}


		/// <summary>
		/// Picks one of four BuildSetting URLs by the CDN flag and the debug-build state, then
		/// appends the application ID padded to four digits (12 becomes "0012"). The result is
		/// cached per instance, so later changes to applicationId or the settings are not seen.
		/// </summary>
		public string baseAssetArchiveURL {
			get {
				if (string.IsNullOrEmpty(_baseAssetArchiveURL)) {
					if (SettingAbstract<BuildSetting>.instance.assetArchiveUseCDN) {
						if (Debug.isDebugBuild) {
							_baseAssetArchiveURL = SettingAbstract<BuildSetting>.instance.URLAssetArchiveDevelopmentCDN;
						} else {
							_baseAssetArchiveURL = SettingAbstract<BuildSetting>.instance.URLAssetArchiveProductionCDN;
						}
					} else {
						if (Debug.isDebugBuild) {
							_baseAssetArchiveURL = SettingAbstract<BuildSetting>.instance.URLAssetArchiveDevelopmentRaw;
						} else {
							_baseAssetArchiveURL = SettingAbstract<BuildSetting>.instance.URLAssetArchiveProductionRaw;
						}
					}
					
					_baseAssetArchiveURL = System.IO.Path.Combine(_baseAssetArchiveURL, string.Format("{0:D4}", applicationId));
				}
				
				return _baseAssetArchiveURL;
			}
		}

		/// <summary>
		/// Same selection as baseAssetArchiveURL, using the AssetBundle settings.
		/// </summary>
		public string baseAssetBundleURL {
			get {
				if (string.IsNullOrEmpty(_baseAssetBundleURL)) {
					if (SettingAbstract<BuildSetting>.instance.assetBundleUseCDN) {
						if (Debug.isDebugBuild) {
							_baseAssetBundleURL = SettingAbstract<BuildSetting>.instance.URLAssetBundleDevelopmentCDN;
						} else {
							_baseAssetBundleURL = SettingAbstract<BuildSetting>.instance.URLAssetBundleProductionCDN;
						}
					} else {
						if (Debug.isDebugBuild) {
							_baseAssetBundleURL = SettingAbstract<BuildSetting>.instance.URLAssetBundleDevelopmentRaw;
						} else {
							_baseAssetBundleURL = SettingAbstract<BuildSetting>.instance.URLAssetBundleProductionRaw;
						}
					}
					
					_baseAssetBundleURL = System.IO.Path.Combine(_baseAssetBundleURL, string.Format("{0:D4}", applicationId));
				}
				
				return _baseAssetBundleURL;
			}
		}

		private string localePatternString {
			get {
				if (string.IsNullOrEmpty(string.Empty)) {
					// Joins every name in I18N.localeList with "|" into a regex alternation. The
					// condition above checks string.Empty, so the pattern is rebuilt on every
					// read.
					_localePatternString = string.Join("|", I18N.localeList.Select(item => item.ToString()).ToArray());
				}
				return _localePatternString;
			}
		}

		public static string GenerateKey(ResourceType resourceType, string name, int applicationId)
		{
			return StringExtension.Sprintf("{0}\t{1}\t{2}", (int)resourceType, name, applicationId);
		}

		/// <summary>
		/// Expects six tab-separated fields in Serialize's order. If the regex fails, the groups
		/// are empty and int.Parse throws FormatException. Only the localized flag is restored, not
		/// the locale, and applicationId comes from ZennoVikSetting.
		/// </summary>
		public void Deserialize(string serializedString)
		{
			var matches = Regex.Match(serializedString.Trim(), @"^(\d+)\t(\d+)\t([^\t]+)\t(\d+)\t(\d+)\t(\d+)$");

			loadType = (LoadType)int.Parse(matches.Groups[1].Value);
			resourceType = (ResourceType)int.Parse(matches.Groups[2].Value);
			name = matches.Groups[3].Value;
			localized = matches.Groups[4].Value == "1" ? true : false;
			hasMask = matches.Groups[5].Value == "1" ? true : false;
			version = int.Parse(matches.Groups[6].Value);

			applicationId = ZennoVik.Settings.SettingAbstract<ZennoVikSetting>.instance.ksApplicationId;

			Initialize();
		}

		public string Serialize()
		{
			// Writes load type, resource type, name, localized, mask and version; for example "2",
			// "1", "Title", "0", "1", "3" joined by tabs.
			return StringExtension.Sprintf("{0}\t{1}\t{2}\t{3}\t{4}\t{5}", (int)loadType, (int)resourceType, name, localized ? 1 : 0, hasMask ? 1 : 0, version);
		}

		public string CreateAssetArchiveURL(string extension)
		{
			var platform = string.Empty;

			// Platforms other than iOS, tvOS and Android, such as the editor, leave the platform
			// segment empty.
			switch (Application.platform)
			{
				case RuntimePlatform.IPhonePlayer:
					platform = "iOS";
					break;
				case RuntimePlatform.tvOS:
					platform = "tvOS";
					break;
				case RuntimePlatform.Android:
					platform = "Android";
					break;
			}

			var queryString = string.Empty;
			// Debug device builds append the current timestamp as a query string, so each request
			// has a distinct URL.
			if (Debug.isDebugBuild && ! Application.isEditor) {
				queryString = StringExtension.Sprintf("?_={0}", ZennoVik.Utilities.DateTime.currentTimestamp);
			}

			var ver = string.Format("{0:D6}", version);
			
			// Slashes in baseName become "@". Version 3 of "SpriteSheets/Title" with ".png" on iOS
			// thus combines the base URL, "AssetArchives", "000003", "iOS" and
			// "SpriteSheets@Title", then appends ".png.assetarchive".
			return StringExtension.Sprintf("{0}{1}{2}{3}", ZennoVik.Utilities.IO.Path.CombineAll(new string[] { baseAssetArchiveURL, "AssetArchives", ver, platform, baseName.Replace("/", "@") }), extension, ".assetarchive", queryString);
		}

		public string CreateAssetBundleURL()
		{
			var platform = string.Empty;
			
			switch (Application.platform)
			{
				case RuntimePlatform.IPhonePlayer:
					platform = "iOS";
					break;
				case RuntimePlatform.tvOS:
					platform = "tvOS";
					break;
				case RuntimePlatform.Android:
					platform = "Android";
					break;
			}
			
			var ver = string.Format("{0:D6}", version);

			// Built like the archive URL, but the file name is lowercased and takes its extension
			// from AssetBundle.EXTENSION_MAP for the resource type. It then ends in ".unity3d",
			// with no query string.
			return StringExtension.Sprintf("{0}{1}{2}", ZennoVik.Utilities.IO.Path.CombineAll(new string[] { baseAssetBundleURL, "AssetBundles", ver, platform, baseName.Replace("/", "@").ToLower() }), AssetBundle.EXTENSION_MAP[resourceType], ".unity3d");
		}

		public string CreateAssetName(string extension)
		{
			// Lowercases the combined path of Assets, SupportingAssets, the ASSET_PREFIX_MAP
			// folder, and the name plus extension.
			return ZennoVik.Utilities.IO.Path.CombineAll(new string[] { "Assets", "SupportingAssets", ASSET_PREFIX_MAP[resourceType], StringExtension.Sprintf("{0}{1}", name, extension) }).ToLower();
		}

		/// <summary>
		/// Loads the asset straight from Resources at prefabPath (the debug path that skips the
		/// downloaded bundle); null when there is none.
		/// </summary>
		public UnityEngine.Object LoadResource()
		{
			return UnityEngine.Resources.Load(prefabPath);
		}

		private void InitializeByAssetPath(string platformName, string path)
		{
			var rootDirectoryPath = string.Empty;
			var assetPath = path;

			// set rootPath
			assetPath = assetPath.Replace("\\", "/");
			// Strips the project's Assets folder so the rest is relative;
			// ".../Assets/ZennoVik/Resources/AssetBundles/SpriteSheets/Title.prefab" becomes
			// "ZennoVik/Resources/AssetBundles/SpriteSheets/Title.prefab".
			assetPath = Regex.Replace(assetPath, "^" + Application.dataPath.Replace("\\", "/") + "/", string.Empty);

			var matches = Regex.Match(assetPath, "^(ZennoVik/)");
			// Empty when the path does not start with "ZennoVik/"; the mask lookup below uses it.
			rootDirectoryPath = matches.Groups[1].Value;

			// determinate load type
			if (Regex.IsMatch(assetPath, @"^(|ZennoVik/)Resources/IncludeBinaries/")) {
				assetPath = Regex.Replace (assetPath, @"^(|ZennoVik/)Resources/IncludeBinaries/", string.Empty);
				loadType = LoadType.IncludeBinary;
			}

			if (Regex.IsMatch(assetPath, @"^(|ZennoVik/)Resources/AssetArchives/")) {
				assetPath = Regex.Replace (assetPath, @"^(|ZennoVik/)Resources/AssetArchives/", string.Empty);
				loadType = LoadType.AssetArchive;
			}

			if (Regex.IsMatch(assetPath, @"^(|ZennoVik/)Resources/AssetBundles/")) {
				assetPath = Regex.Replace (assetPath, @"^(|ZennoVik/)Resources/AssetBundles/", string.Empty);
				loadType = LoadType.AssetBundle;
			}
			
			if ((int)loadType == 0) {
				throw new ZennoVik.ZennoVikException(StringExtension.Sprintf("Asset path is not valid for Resource or AssetBundle: '{0}'", assetPath));
			}
			
			Match matchesResource = null;
			var resourceTypeString = string.Empty;
			var nameExceptExtension = string.Empty;
			var localeName = string.Empty;
			var hasMask = false;
			
			// determinate by direcoory name
			matchesResource = Regex.Match(assetPath, @"^(SpriteSheet|RawImage|AudioItem|Font|Particle|Text|Animation)e?s/(.+)\.[a-zA-Z0-9]+$");
			resourceTypeString = matchesResource.Groups[1].Value;
			nameExceptExtension = matchesResource.Groups[2].Value;
			
			// determinate has mask
			if (resourceTypeString == "SpriteSheet" || resourceTypeString == "RawImage")
                hasMask = File.Exists(ZennoVik.Utilities.IO.Path.CombineAll(new string[] {
					Application.dataPath,
					StringExtension.Sprintf("{0}SupportingAssets", rootDirectoryPath),
					assetPath
				}).Replace(".prefab", ".mask.png"));
            
			// determinate has locale
			if ((! string.IsNullOrEmpty(localePatternString)) && Regex.IsMatch(nameExceptExtension, @"^.*\.(" + localePatternString  + ")$")) {
				var matchesLocale = Regex.Match(nameExceptExtension, @"^(.*)\.(" + localePatternString + ")$");

				nameExceptExtension = matchesLocale.Groups[1].Value;
				
				localeName = matchesLocale.Groups[2].Value;
			}
			
			// determinate versions and finalize assigning
			try {
				// resourceType must be set before DeterminateLatestVersion, which picks the file
				// extension from it.
				resourceType = StringExtension.ToEnum<ResourceType>(resourceTypeString);
                version = DeterminateLatestVersion(platformName, assetPath);
				name = nameExceptExtension;
                if (!string.IsNullOrEmpty(localeName)) {
                    locale = StringExtension.ToEnum<I18N.Locale>(localeName);
					localized = true;
				} else {
					locale = I18N.Locale.Unknown;
					localized = false;
				}
				this.hasMask = hasMask;
			} catch (ArgumentException e) {
				// Logs the original and the stripped path, then rethrows.
				Debug.LogWarning(path);
				Debug.LogWarning(assetPath);
				throw e;
			}
			
			Initialize();
		}

		private void Initialize()
		{
			// baseName must come first, because DeterminatePrefabPath builds on it.
			baseName = DeterminateBaseName();
			prefabPath = DeterminatePrefabPath();
		}

		private int DeterminateLatestVersion(string platformName, string assetPath)
		{
			// Included binaries have no versions and report 0.
			if (LoadType.IncludeBinary == loadType) {
				return 0;
			}
			
			var latestVersion = 0;
			var ext = string.Empty;
			
			switch (resourceType) {
				case ResourceType.SpriteSheet:
				case ResourceType.RawImage:
					ext = ".png";
					break;
				case ResourceType.AudioItem:
					ext = ".mp3";
					break;
				case ResourceType.Animation:
					ext = ".prefab";
					break;
			}
			
			var loadPath = string.Empty;
			var loadExt = string.Empty;
			var maxVersion = 0;
			
			switch (loadType) {
				case LoadType.AssetArchive:
					loadPath = "AssetArchives";
					loadExt = ".assetarchive";
					maxVersion = SettingAbstract<ProjectSetting>.instance.assetArchiveVersion;
					break;
				case LoadType.AssetBundle:
					loadPath = "AssetBundles";
					loadExt = ".unity3d";
					maxVersion = SettingAbstract<ProjectSetting>.instance.assetBundleVersion;
					break;
			}
			
			for (var v = 0; v <= maxVersion; v++) {
                    if (File.Exists(ZennoVik.Utilities.IO.Path.CombineAll(new string[]{Application.dataPath, "SupportingAssets", loadPath, StringExtension.Sprintf("{0:D6}", v), platformName, Path.GetFileNameWithoutExtension(assetPath.Replace("/", "@")) + ext + loadExt}))){
					latestVersion = v;
				}
			}
			
			return latestVersion;
		}
		
		private string DeterminateBaseName()
		{
			// SpriteSheet "Ui/Title" gives "SpriteSheets/Ui/Title".
			return StringExtension.Sprintf("{0}/{1}", DIRECTORY_NAME_MAP[resourceType], name);
		}

		private string DeterminatePrefabPath()
		{
			var prefix = string.Empty;
			
			switch (loadType) {
				case LoadType.IncludeBinary:
					prefix = "IncludeBinaries";
					break;
                    case LoadType.AssetArchive:
                        prefix = "AssetArchives";
					break;
				case LoadType.AssetBundle:
					prefix = "AssetBundles";
					break;
			}
			
			// The Resources-relative path used by LoadResource, such as "AssetBundles" followed by
			// baseName.
			return ZennoVik.Utilities.IO.Path.CombineAll(new string[] { prefix, baseName });
		}
	}
}
