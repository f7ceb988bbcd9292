/*
 * Fetches, decodes and loads per-resource archive files that come in pairs: an Information file
 * holding metadata and a Data file holding raw bytes, each optionally gzip-compressed and
 * AES-encrypted. The nested Information class describes one archive file and builds all of its
 * paths. Information.Manager is a lazily created singleton that reads tab-separated listings per
 * platform and answers exists, find, latest and filter queries. An AssetArchive instance resolves
 * a Data and an Information entry for each of its extensions. Its LoadCoroutine then downloads
 * missing files, decodes them into a cache on the thread pool, builds Texture2D or AudioClip
 * objects on the main thread and finally deletes the cache.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

using UnityEngine;
using Object = UnityEngine.Object;

using UniRx;
using UniRx.Triggers;

using MsgPack;

using Ionic.Zlib;

using Assert = UnityEngine.Assertions.Assert;

using ZennoVik.Settings;
using ZennoVik.Libraries;
using ZennoVik.Utilities;

namespace ZennoVik.Libraries
{
	/// <summary>
	/// One instance covers one ResourceInformation. For each entry of _extensionList it tracks a
	/// Data and an Information archive file, and the constructor resolves all of them against the
	/// Manager listing at ri.version.
	/// </summary>
	public class AssetArchive : DownloadableAsset
	{
		/// <summary>
		/// Added after the type suffix to every downloaded and editor-side archive file name, but
		/// not to cache files under the temporary directory.
		/// </summary>
		public const string EXTENSION = ".assetarchive";
		public const string BASE_DIRECTORY_NAME = "AssetArchives";
		public const string CACHE_DIRECTORY_NAME = "Caches";
		/// <summary>
		/// Input to the PBKDF2 key derivation in Encrypt and Decrypt; files encoded with one value
		/// cannot be decoded with another.
		/// </summary>
		private const string PASSPHRASE = "<PASSPHRASE>";

        /// <summary>
        /// Bit flags, so both can be set: Crypt | Compress is 0x03, which makes Encrypt wrap
        /// Compress and Decrypt wrap Decompress.
        /// </summary>
        [Flags]
		public enum Options
		{
			Crypt 		= 0x01,
			Compress 	= 0x02,
		}

		/// <summary>
		/// Describes one archive file by platform, archive type, resource type, resource name and
		/// listing version, and builds every path that file can have.
		/// </summary>
		public class Information
		{
            /// <summary>
            /// Serialize writes these values as integers and Deserialize reads them back, so
            /// changing a number breaks existing listing lines. Auto is only a query value, which
            /// Filter resolves to the running platform.
            /// </summary>
            public enum PlatformType
            {
                Auto    = 0x00,
                Editor  = 0x01,
                iOS     = 0x02,
                tvOS    = 0x04,
                Android = 0x03,
            }

			/// <summary>
			/// All is only a filter value. EXTENSION_SUFFIX_MAP has no entry for it, so a path
			/// method called on an Information whose type is All throws KeyNotFoundException.
			/// </summary>
			public enum AssetArchiveType
			{
				All			= 0x00,
				Information	= 0x01,
				Data		= 0x02,
			}

            public PlatformType platformType;

			public AssetArchiveType assetArchiveType;
            public ResourceInformation.ResourceType resourceType;

			/// <summary>
			/// Suffix placed before the extension in file names: Data files get none and
			/// Information files get .info, so both files of a pair share one base name.
			/// InitializeInformationMap iterates this map, which gives every extension exactly
			/// these two entries.
			/// </summary>
			public static Dictionary<AssetArchiveType, string> EXTENSION_SUFFIX_MAP = new Dictionary<AssetArchiveType, string>() {
				{ AssetArchiveType.Data, string.Empty },
				{ AssetArchiveType.Information, ".info" },
			};
			
			public string hash = String.Empty;
			public string resourceName = String.Empty;
			/// <summary>
			/// -1 means unset; the path methods likewise read an argument of -1 as "use this
			/// version".
			/// </summary>
			public int version = -1;

			public string key { get { 
				return Information.GenerateKey(assetArchiveType, resourceType, resourceName.Replace("/", "@"), version);
			} }

			public ResourceInformation GetResourceInformation() {
				ResourceInformation resourceInformation = ResourceInformationList.instance.Find(resourceType, Path.GetFileNameWithoutExtension(resourceName).Replace("@", "/"));
                resourceInformation.loadType = ResourceInformation.LoadType.AssetArchive;
				return resourceInformation;
			}

			public AssetArchive GetAssetArchive() {
				// Builds a new archive with the project's default options; its constructor
				// resolves the listing again for that resource's version.
				return new AssetArchive(GetResourceInformation());
			}

			/// <summary>
			/// True only when this entry's version is the one FindLatest returns for the running
			/// platform, so an entry above ProjectSetting.assetArchiveVersion is never latest.
			/// </summary>
			public bool IsLatestVersion() {
				AssetArchive.Information information = Manager.instance.FindLatest(assetArchiveType, resourceType, resourceName);
				if(information != null && information.version == version) {
					return true;
				}
				return false;
			}

			/// <summary>
			/// Decides which entries CleanUp acts on. Information files and any resource type other
			/// than SpriteSheet, RawImage or AudioItem are excluded. Image names ending in .mask or
			/// .mask.png are excluded too, so title.png counts but title.mask.png does not.
			/// </summary>
			public bool IsMainAsset() {
				if(assetArchiveType == AssetArchiveType.Information) { return false; }
				switch (resourceType) 
				{
					case ResourceInformation.ResourceType.SpriteSheet:	// Fall through
					case ResourceInformation.ResourceType.RawImage:		// Fall through
						if(Regex.IsMatch(resourceName, @"\.mask(\.png)?$")) { return false; }
						return true;
					case ResourceInformation.ResourceType.AudioItem:
						return true;
				}
				return false;
			}

			/// <summary>
			/// Looks up the name with / flattened to @, unlike GetResourceInformation, which strips
			/// the extension and restores the /.
			/// </summary>
			public bool ExistsResourceInformation() {
				return ResourceInformationList.instance.Exists(resourceType, resourceName.Replace("/", "@"));
			}

			/// <summary>
			/// Builds one listing line from platform, archive type, six-digit version, hash,
			/// resource type and flattened name, separated by tabs; version 12 is written as
			/// 000012. Deserialize reads the columns back in the same order.
			/// </summary>
			public string Serialize() 
			{
				return String.Format("{0}\t{1}\t{2:D6}\t{3}\t{4}\t{5}", (int)platformType, (int)assetArchiveType, version, hash, (int)resourceType, resourceName.Replace("/", "@"));
			}

			/// <summary>
			/// Needs at least six tab-separated columns, or the indexing throws
			/// IndexOutOfRangeException. A version column that does not parse leaves version at 0,
			/// because TryParse writes 0 on failure and overwrites the -1 set beforehand.
			/// </summary>
			public void Deserialize(string value) 
			{
				string[] values = value.Split(new string[] {"\t"}, StringSplitOptions.None);
                platformType = StringExtension.ToEnum<PlatformType>(values[0]);
				assetArchiveType = StringExtension.ToEnum<AssetArchiveType>(values[1]);
				int v = -1; int.TryParse(values[2], out v); version = v;
				hash = values[3];
                resourceType = StringExtension.ToEnum<ResourceInformation.ResourceType>(values[4]);
				resourceName = values[5];
			}

			public static Information CreateInstance(string serializedString) 
			{
				Information information = new Information();
				information.Deserialize(serializedString);
				return information;
			}

			/// <summary>
			/// Deletes only the decoded cache file; download files stay where they are.
			/// </summary>
			public void RemoveTemporaryFile() {
				if(File.Exists (GetTemporaryFilePath())) { File.Delete (GetTemporaryFilePath()); }
			}

            /// <summary>
            /// Deletes this entry's downloaded file for the given version, or for its own version
            /// when -1 is passed.
            /// </summary>
            public void RemoveDownloadFile(int assetArchiveVersion = -1) {
                if(assetArchiveVersion == -1) { assetArchiveVersion = version; }
				if(File.Exists (GetDownloadFilePath(assetArchiveVersion))) { File.Delete (GetDownloadFilePath(assetArchiveVersion)); }
			}

			/// <summary>
			/// Deletes the download files of every earlier version down to 1: version 3 removes
			/// those of versions 2 and 1. Version 0 is never touched.
			/// </summary>
			public void RemoveOldDownloadFile() {
				for(int v = version - 1; 0 < v; v--) {
					RemoveDownloadFile(v);
				}
			}

			public string GetTemporaryFilePath() {
				return String.Format("{0}/{1}@{2}{3}", 
					AssetArchive.GetTemporaryDirectoryPath(),
					ResourceInformation.DIRECTORY_NAME_MAP[resourceType], 
					resourceName.Replace("/", "@"), EXTENSION_SUFFIX_MAP[assetArchiveType]
				);
			}

            public string GetDownloadFilePath(int assetArchiveVersion = -1) {
                if(assetArchiveVersion == -1) { assetArchiveVersion = version; }
                return String.Format("{0}/{1}@{2}{3}{4}", 
                    AssetArchive.GetDownloadDirectoryPath(assetArchiveVersion),
                    ResourceInformation.DIRECTORY_NAME_MAP[resourceType], 
                    resourceName.Replace("/", "@"), EXTENSION_SUFFIX_MAP[assetArchiveType], AssetArchive.EXTENSION
                );
            }

            /// <summary>
            /// Unlike the other paths, this one keeps the / in resourceName, so the source file
            /// sits in a subfolder of the type directory under SupportingAssets.
            /// </summary>
            public string GetOriginalFilePathInEditor() {
                return String.Format("{0}/{1}{2}",
                    Utilities.IO.Path.CombineAll(Utilities.Application.dataPath, "SupportingAssets", ResourceInformation.DIRECTORY_NAME_MAP[resourceType]),
                    resourceName, EXTENSION_SUFFIX_MAP[assetArchiveType]
                );
            }

            /// <summary>
            /// Source path for the editor branch of Download, which copies this file to
            /// GetDownloadFilePath instead of fetching a URL.
            /// </summary>
            public string GetAssetArchiveFilePathInEditor(int assetArchiveVersion = -1) {
                if(assetArchiveVersion == -1) { assetArchiveVersion = version; }
                return String.Format("{0}/{1}@{2}{3}{4}", 
                    AssetArchive.GetAssetArchiveDirectoryPathInEditor(assetArchiveVersion),
                    ResourceInformation.DIRECTORY_NAME_MAP[resourceType], 
                    resourceName.Replace("/", "@"), EXTENSION_SUFFIX_MAP[assetArchiveType], AssetArchive.EXTENSION
                );
            }

			/// <summary>
			/// Adds .bytes after the name and suffix, and places the file under TemporaryAssets in
			/// the project rather than in the persistent cache.
			/// </summary>
			public string GetTemporaryFilePathInEditor() {
				return String.Format("{0}/{1}@{2}{3}.bytes", 
					AssetArchive.GetTemporaryDirectoryPathInEditor(),
					ResourceInformation.DIRECTORY_NAME_MAP[resourceType], 
					resourceName.Replace("/", "@"), EXTENSION_SUFFIX_MAP[assetArchiveType]
				);
			}

			/// <summary>
			/// Repeats the / to @ replacement, so keys built from raw names by Manager match keys
			/// built by the key property.
			/// </summary>
			private static string GenerateKey(AssetArchiveType assetArchiveType, ResourceInformation.ResourceType resourceType, string resourceName, int version) {
				return String.Format("{0}\t{1}\t{2}\t{3}", (int)assetArchiveType, (int)resourceType, resourceName.Replace("/", "@"), version);
			}

			/// <summary>
			/// Singleton registry of listed archive files, grouped first by platform and then by
			/// key.
			/// </summary>
			public class Manager 
			{
                /// <summary>
                /// Filter handles Latest itself through FindLatest. CompareVersion only receives
                /// the other operators, and it treats Equal and any unlisted value as equality.
                /// </summary>
                public enum VersionOperator
                {
                    GreaterThan             = 0x01,
                    GreaterThanOrEqual      = 0x02,
                    Equal                   = 0x03,
                    LessThanOrEqual         = 0x04,
                    LessThan                = 0x05,
                    Latest                  = 0x06,
                }

                /// <summary>
                /// Query for Filter: an empty pattern matches every name, and a version of -1 turns
                /// off the version comparison for every operator except Latest.
                /// </summary>
                public struct Condition 
				{
					public PlatformType	platformType;
					public AssetArchiveType assetArchiveType;
					public string pattern;
					public int version;
					public VersionOperator versionOperator;
				}

                private const string DIRECTORY_NAME = "AssetArchiveList";
                private const string EXTENSION = ".txt";

                private static Manager _instance;

                /// <summary>
                /// Private constructor: the first read of instance loads the running platform's
                /// listing, so any file or resource access happens on first use.
                /// </summary>
                Manager() {
                    Load(DeterminatePlatformType());
                }

                /// <summary>
                /// The setter lets a prepared Manager replace the lazily built one. Assigning null
                /// makes the next read build and load a new one.
                /// </summary>
                public static Manager instance { get {
                    if(_instance == null) { _instance = new Manager(); }
                    return _instance;
                } set {
                    if(_instance != value) { _instance = value; }
                } }

                /// <summary>
                /// Platform to key to entry. A platform is present only after Load or Add has
                /// touched it, which is why Exists and Filter check for it before indexing.
                /// </summary>
                private Dictionary<PlatformType, Dictionary<string, Information>> _informationMapMap = new Dictionary<PlatformType, Dictionary<string, Information>>();
                public Dictionary<PlatformType, Dictionary<string, Information>> informationMapMap { get {
                    return _informationMapMap;
                } set {
                    if(_informationMapMap != value) { _informationMapMap = value; }
                } }

                public bool Exists(Information information) {
                    return Exists(information.platformType, information.key);
                }

                public bool Exists(AssetArchiveType assetArchiveType, ResourceInformation.ResourceType resourceType, string resourceName, int version) {
                    return Exists(DeterminatePlatformType(), Information.GenerateKey(assetArchiveType, resourceType, resourceName, version));
                }

                public bool Exists(PlatformType platformType, AssetArchiveType assetArchiveType, ResourceInformation.ResourceType resourceType, string resourceName, int version) {
                    return Exists(platformType, Information.GenerateKey(assetArchiveType, resourceType, resourceName, version));
                }

                /// <summary>
                /// Checks the platform first, so an unloaded platform yields false instead of
                /// throwing.
                /// </summary>
                public bool Exists(PlatformType platformType, string key) {
                    return informationMapMap.ContainsKey(platformType) && informationMapMap[platformType].ContainsKey(key);
                }

                /// <summary>
                /// Returns null when the entry is not listed; the lookup uses the entry's own
                /// platform and key.
                /// </summary>
                public Information Find(Information information) {
                    if(!Exists(information)) { return null; }
                    return informationMapMap[information.platformType][information.key];
                }

                public Information Find(AssetArchiveType assetArchiveType, ResourceInformation.ResourceType resourceType, string resourceName, int version) {
                    return Find(DeterminatePlatformType(), assetArchiveType, resourceType, resourceName, version);
                }

                public Information Find(PlatformType platformType, AssetArchiveType assetArchiveType, ResourceInformation.ResourceType resourceType, string resourceName, int version) {
                    if(!Exists(platformType, Information.GenerateKey(assetArchiveType, resourceType, resourceName, version))) { return null; }
					return informationMapMap[platformType][Information.GenerateKey(assetArchiveType, resourceType, resourceName, version)];
                }

                public Information FindLatest(AssetArchiveType assetArchiveType, ResourceInformation.ResourceType resourceType, string resourceName) {
                    return FindLatest(DeterminatePlatformType(), assetArchiveType, resourceType, resourceName);
                }

                /// <summary>
                /// Walks versions from ProjectSetting.assetArchiveVersion down to 1 and returns the
                /// first one listed: with the setting at 5 and entries at 2 and 4, it returns 4.
                /// Versions above the setting or below 1 are never found.
                /// </summary>
                public Information FindLatest(PlatformType platformType, AssetArchiveType assetArchiveType, ResourceInformation.ResourceType resourceType, string resourceName) {
					for (int v = ProjectSetting.instance.assetArchiveVersion; 0 < v; v--) {
                        if(Exists(platformType, assetArchiveType, resourceType, resourceName, v)) { return Find(platformType, assetArchiveType, resourceType, resourceName, v); }
                    }
                    return null;
                }

                public List<Information> Filter(string pattern) {
                    return Filter(AssetArchiveType.All, pattern);
                }

                public List<Information> Filter(AssetArchiveType assetArchiveType, string pattern) {
                    return Filter(assetArchiveType, pattern, -1, VersionOperator.Latest);
                }

                public List<Information> Filter(AssetArchiveType assetArchiveType, string pattern, int version, VersionOperator versionOperator) {
                    return Filter(PlatformType.Auto, assetArchiveType, pattern, version, versionOperator);
                }

                public List<Information> Filter(PlatformType platformType, AssetArchiveType assetArchiveType, string pattern, int version, VersionOperator versionOperator) {
                    return Filter(new Condition() { platformType = platformType, assetArchiveType = assetArchiveType, pattern = pattern, version = version, versionOperator = versionOperator });
                }

                /// <summary>
                /// Resolves Auto the same way DeterminatePlatformType does. It then keeps the
                /// entries that pass the type, version and pattern tests, in the dictionary's
                /// enumeration order. A platform with no loaded map gives an empty list.
                /// </summary>
                public List<Information> Filter(Condition condition) {
					if (condition.platformType == PlatformType.Auto) {
						condition.platformType = PlatformType.Editor;
                        switch (UnityEngine.Application.platform) {
                            case RuntimePlatform.IPhonePlayer:
                                condition.platformType = Information.PlatformType.iOS;
                                break;
                            case RuntimePlatform.tvOS:
                                condition.platformType = Information.PlatformType.tvOS;
                                break;
                            case RuntimePlatform.Android:
                                condition.platformType = Information.PlatformType.Android;
                                break;
                        }
                    }

					if(!informationMapMap.ContainsKey(condition.platformType)) {
						return new List<Information>();
					} else {
                        List<Information> informationList = new List<Information>();
                        foreach(KeyValuePair<string, Information> entry in informationMapMap[condition.platformType]) {
                            if(condition.assetArchiveType != AssetArchiveType.All && entry.Value.assetArchiveType != condition.assetArchiveType) { continue; }
                            // Latest keeps only the highest listed version. Otherwise a version of
                            // -1 matches every version.
                            if(condition.versionOperator == VersionOperator.Latest) {
                                // Looks up the latest version of this entry's own name and type,
                                // so each resource contributes at most its highest listed entry.
                                Information latest = FindLatest(condition.platformType, entry.Value.assetArchiveType, entry.Value.resourceType, entry.Value.resourceName);
                                if(latest == null || latest.version != entry.Value.version) { continue; }
                            } else if(condition.version != -1 && !CompareVersion(entry.Value.version, condition.version, condition.versionOperator)) { continue; }
                            // The pattern is a regular expression tested against the stored name,
                            // which may hold @ where / was. It matches anywhere in the name unless
                            // it is anchored.
                            if(!String.IsNullOrEmpty(condition.pattern) && !Regex.IsMatch(entry.Value.resourceName, condition.pattern)) { continue; }
							informationList.Add(entry.Value);
                        }
						return informationList;
                    }
                }

                /// <summary>
                /// For example, GreaterThan with version 4 and target 3 returns true, and LessThan
                /// with the same numbers returns false.
                /// </summary>
                private static bool CompareVersion(int version, int target, VersionOperator versionOperator) {
                    switch (versionOperator) {
                        case VersionOperator.GreaterThan:        return version > target;
                        case VersionOperator.GreaterThanOrEqual: return version >= target;
                        case VersionOperator.LessThanOrEqual:    return version <= target;
                        case VersionOperator.LessThan:           return version < target;
                    }
                    return version == target;
                }

                /// <summary>
                /// Ignores an entry whose key is already listed for its platform. Load behaves
                /// differently: its Dictionary.Add throws on a repeated key.
                /// </summary>
                public void Add(Information information) {
                    if(!Exists(information)) {
                        if(!informationMapMap.ContainsKey(information.platformType)) { informationMapMap[information.platformType] = new Dictionary<string, Information>(); }
                        informationMapMap[information.platformType].Add(information.key, information);
                    }
                }

                /// <summary>
                /// Editor path: reads
                /// Assets/Resources/TextAssets/AssetArchiveList/&lt;platform&gt;.txt line by line,
                /// and if that file is missing it keeps any map already loaded for the platform.
                /// Player path: reads the same listing as a TextAsset through Resources.Load.
                /// </summary>
                public void Load(PlatformType platformType) {
                    if(platformType == PlatformType.Editor || UnityEngine.Application.isEditor) {
                        if(!File.Exists(CreateFilePath(platformType))) { return; }
                        informationMapMap[platformType] = new Dictionary<string, Information>();
                        using (FileStream f_r = new FileStream(CreateFilePath(platformType), FileMode.Open, FileAccess.Read)) {
                            using (StreamReader s_r = new StreamReader(f_r)) {
                                string line = s_r.ReadLine();
                                // Stops at the first blank line, so any lines after it are never
                                // read.
                                while(line != null && String.IsNullOrEmpty(line) == false) {
                                    Information information = Information.CreateInstance(line);
                                    // A repeated key throws ArgumentException and leaves the map
                                    // partly filled.
                                    informationMapMap[platformType].Add(information.key, information); line = s_r.ReadLine();
                                }
                            }
                        }
                    } else {
                        // Cleared before loading, so a missing or empty asset leaves the platform
                        // with an empty map rather than none.
                        informationMapMap[platformType] = new Dictionary<string, Information>();
                        string filePath = CreateFilePath(platformType);
                        TextAsset informationText = UnityEngine.Resources.Load<TextAsset>(filePath);
                        if(null == informationText || String.IsNullOrEmpty(informationText.text)) { return; }
                        // Blank lines are dropped, and the Trim below strips a trailing carriage
                        // return from CRLF text before Deserialize splits on tabs.
                        string[] lines = informationText.text.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries); 
                        foreach(string line in lines) {
                            Information information = Information.CreateInstance(line.Trim());
                            informationMapMap[platformType].Add(information.key, information);
                        }
                        informationText = null;
                    }
                }

				/// <summary>
				/// Runs over the running platform's map, which must already exist or the indexer
				/// throws. For a main asset that is not the latest listed version, it deletes every
				/// download file tracked by a new AssetArchive for that resource.
				/// </summary>
				public void CleanUp() {
					foreach (KeyValuePair<string, Information> entry in informationMapMap[DeterminatePlatformType()]) {
						if(!entry.Value.IsMainAsset()) { continue; }
						if(entry.Value.GetResourceInformation() == null) { entry.Value.GetAssetArchive().RemoveDownloadFiles(); }
						if(!entry.Value.IsLatestVersion()) { entry.Value.GetAssetArchive().RemoveDownloadFiles(); }
					}	
				}

                /// <summary>
                /// The editor path ends in .txt; the player path has no extension because
                /// Resources.Load names assets without one.
                /// </summary>
                private string CreateFilePath(PlatformType platformType = PlatformType.Auto) {
                    if(platformType == PlatformType.Editor || UnityEngine.Application.isEditor) {
                        return Utilities.IO.Path.CombineAll(Utilities.Application.dataPath, "Resources", "TextAssets", DIRECTORY_NAME, String.Format("{0}{1}", platformType.ToString(), EXTENSION));
                    } else {
                        return Utilities.IO.Path.CombineAll("TextAssets", DIRECTORY_NAME, platformType.ToString());
                    }
                }
            }
		}

        /// <summary>
        /// Error handlers for the Zip coroutines below. Failures are only logged and not rethrown,
        /// so LoadCoroutine goes on to its next step.
        /// </summary>
        static Action<Exception> onUnpackAllRaiseError = (Exception e) => Debug.LogError(e.Message);
        static Action<Exception> onLoadTextureRaiseError    = (Exception e) => Debug.LogError(e.Message);
        static Action<Exception> onLoadAudioRaiseError      = (Exception e) => Debug.LogError(e.Message);

        /// <summary>
        /// Static, so the throttle in Download counts requests started by every AssetArchive, not
        /// only this one.
        /// </summary>
        static int _downloadingCount = 0;
        static int _downloadedCount = 0;
        
        /// <summary>
        /// Uses the project-wide options, which must match the options used when the files were
        /// encoded.
        /// </summary>
        public AssetArchive(ResourceInformation ri) : this(ri, ProjectSetting.instance.assetArchiveOptions ) {}

        private AssetArchive.Options _options;

        /// <summary>
        /// Extension to archive type to entry; InitializeInformationMap fills it with a Data and an
        /// Information entry per extension.
        /// </summary>
        private Dictionary<string, Dictionary<AssetArchive.Information.AssetArchiveType, AssetArchive.Information>> _informationMapMap = new Dictionary<string, Dictionary<AssetArchive.Information.AssetArchiveType, AssetArchive.Information>>();

		/// <summary>
		/// InitializeExtensionList has to run first, because InitializeInformationMap iterates
		/// _extensionList.
		/// </summary>
		public AssetArchive(ResourceInformation ri, AssetArchive.Options options) {
			this.ri = ri; this.options = options;
			InitializeExtensionList();
			InitializeInformationMap();
		}

		public AssetArchive.Options options { get {
			return _options;
		} set {
			if(_options != value) { _options = value; }
		} }

		public Dictionary<string, Dictionary<AssetArchive.Information.AssetArchiveType, AssetArchive.Information>> informationMapMap { get {
			return _informationMapMap;
		} set {
			if(_informationMapMap != value) { _informationMapMap = value; }	
		} }

		/// <summary>
		/// For each suffix type and extension, takes the listed entry for ri.name plus the
		/// extension at ri.version, or else creates an unlisted one for the running platform with
		/// an empty hash. For example, name hero with extension .png looks up hero.png.
		/// </summary>
		private void InitializeInformationMap() {
			informationMapMap = new Dictionary<string, Dictionary<AssetArchive.Information.AssetArchiveType,AssetArchive.Information>>();
			foreach (KeyValuePair<AssetArchive.Information.AssetArchiveType, string> entryA in AssetArchive.Information.EXTENSION_SUFFIX_MAP) {
				foreach (string extension in _extensionList) {
					if(!informationMapMap.ContainsKey(extension)) {
						informationMapMap[extension] = new Dictionary<AssetArchive.Information.AssetArchiveType, AssetArchive.Information>();
					}
					if(AssetArchive.Information.Manager.instance.Exists(entryA.Key, ri.resourceType, StringExtension.Sprintf("{0}{1}", ri.name, extension), ri.version)) {
						informationMapMap[extension][entryA.Key] = AssetArchive.Information.Manager.instance.Find(entryA.Key, ri.resourceType, StringExtension.Sprintf("{0}{1}", ri.name, extension), ri.version);
					} else {
						informationMapMap[extension][entryA.Key] = new AssetArchive.Information() { assetArchiveType = entryA.Key, platformType = DeterminatePlatformType(), resourceType = ri.resourceType, resourceName = StringExtension.Sprintf("{0}{1}", ri.name, extension), version = ri.version };
					}
				}
			}
		}

		/// <summary>
		/// Resets the throttle shared by all instances. Downloads still in flight will later raise
		/// _downloadedCount above _downloadingCount.
		/// </summary>
		public static void ResetDownloadCount() {
			_downloadingCount = 0; _downloadedCount = 0;
		}

        /// <summary>
        /// Runs on the shared Coroutiner and returns at once; onSuccess and onFailure are called
        /// later from the coroutine.
        /// </summary>
        public void Load(OnSuccessLoadDelegate onSuccess, OnFailureLoadDelegate onFailure = null, bool downloadOnly = false, bool force = false) {
            Coroutiner.instance.StartCoroutine(LoadCoroutine(onSuccess, onFailure, downloadOnly, force));            
        }

        /// <summary>
        /// Steps run in order: download missing or forced files, decode them to the cache, build
        /// textures or audio, call onSuccess, then delete the cache. With linkAssetArchiveResource
        /// set, it reports success without touching any file.
        /// </summary>
        private IEnumerator LoadCoroutine(OnSuccessLoadDelegate onSuccess, OnFailureLoadDelegate onFailure, bool downloadOnly, bool force) {
            if(BuildSetting.instance.linkAssetArchiveResource) {
                if(null != onSuccess) { onSuccess(this); } yield break;
            }

            if(false == ExistsDownloadFiles() || true == force) {
                bool failed = false;
                // failed is set inside the callback, which Download invokes before it finishes, so
                // the flag is settled once this yield returns.
                yield return Coroutiner.instance.StartCoroutine(Download(delegate(DownloadStatus downloadStatus, string errorMessage) {
                    switch(downloadStatus) {
						case DownloadStatus.Success:
                            if(true == downloadOnly && null != onSuccess) { onSuccess(this); } break;
                        case DownloadStatus.Failure:
                            failed = true; if(null != onFailure) { onFailure(this, errorMessage); } break;
                        case DownloadStatus.Timeout:
                            failed = true; if(null != onFailure) { onFailure(this, "Operation timed out."); } break;
                        case DownloadStatus.Exists:
                            if(true == downloadOnly && null != onSuccess) { onSuccess(this); } break;
                    }
                }, force));                
                // On failure, onFailure has already run; with downloadOnly, success was already
                // reported through the callback.
                if(true == downloadOnly || true == failed) { yield break; }
            } else {
                if(true == downloadOnly) {
                    if(null != onSuccess) { onSuccess(this); } yield break;
                }
            }

            // Decoding is skipped when every cache file is present, unless force is set.
            if(false == ExistsTemporaryFiles() || true == force) {
                yield return UnpackAll(force);
            }

            // Resource types other than SpriteSheet, RawImage and AudioItem are downloaded and
            // decoded, but nothing is built from them.
            switch (ri.resourceType)
            {
                case ResourceInformation.ResourceType.SpriteSheet:  // Fall through
                case ResourceInformation.ResourceType.RawImage:     // Fall through
                    yield return LoadTextures(); break;
                case ResourceInformation.ResourceType.AudioItem:
                    yield return LoadAudios(); break;
            }

            if(null != onSuccess) { onSuccess(this); }
            // The cache is deleted after onSuccess, so afterwards the decoded content lives only
            // in memory and the next load decodes the downloads again.
            RemoveTemporaryFiles();

            yield break;
        }

        /// <summary>
        /// Decodes each extension whose cache files are missing, or every extension when forced, on
        /// the thread pool: first the Information file, then the Data file. Zip waits for all of
        /// them, and the returned Coroutine ends when they complete or one fails.
        /// </summary>
        private Coroutine UnpackAll(bool force) {
			List<IObservable<Unit>> unpackObservableList = new List<IObservable<Unit>>();
			_extensionList.ForEach((string extension) => {
	            if(true == ExistsTemporaryFile(extension) && false == force) { return; }
				// Created on the main thread before the worker starts, because the unversioned
				// cache directory may not exist yet.
				if(!Directory.Exists(GetTemporaryDirectoryPath())) { Directory.CreateDirectory(GetTemporaryDirectoryPath()); }
				unpackObservableList.Add(Observable.Start<Unit>(delegate() {
					AssetArchive.Unpack(informationMapMap[extension][AssetArchive.Information.AssetArchiveType.Information].GetDownloadFilePath(), informationMapMap[extension][AssetArchive.Information.AssetArchiveType.Information].GetTemporaryFilePath(), options);
					AssetArchive.Unpack(informationMapMap[extension][AssetArchive.Information.AssetArchiveType.Data].GetDownloadFilePath(), informationMapMap[extension][AssetArchive.Information.AssetArchiveType.Data].GetTemporaryFilePath(), options);
					return Unit.Default; 
				}, Scheduler.ThreadPool).ObserveOnMainThread().Select(x => Unit.Default));
			});
			IObservable<IList<Unit>> unpackObservable = Observable.Zip(unpackObservableList);
			return unpackObservable.StartAsCoroutine(onUnpackAllRaiseError);
        }

	 	/// <summary>
	 	/// Reads each Data cache file on the thread pool. Then, on the main thread, where Unity
	 	/// objects must be created, it decodes the MessagePack TextureInformation and builds a
	 	/// texture without mipmaps. LoadRawTextureData needs the byte count to match the width,
	 	/// height and format exactly.
	 	/// </summary>
	 	private Coroutine LoadTextures() {
			List<IObservable<Unit>> loadTextureObservableList = new List<IObservable<Unit>>();
			_extensionList.ForEach((string extension) => {
				loadTextureObservableList.Add(Observable.Start<byte[]>(delegate () { 
					return File.ReadAllBytes(informationMapMap[extension][AssetArchive.Information.AssetArchiveType.Data].GetTemporaryFilePath());
				}, Scheduler.ThreadPool).ObserveOnMainThread().Select(delegate(byte[] x) {
					ObjectPacker unpacker = new ObjectPacker();
					TextureInformation textureInformation = unpacker.Unpack<TextureInformation>(File.ReadAllBytes(informationMapMap[extension][AssetArchive.Information.AssetArchiveType.Information].GetTemporaryFilePath()));
					Texture2D texture = new Texture2D(textureInformation.width, textureInformation.height, textureInformation.textureFormat, false);
					texture.LoadRawTextureData(x);
					// Apply uploads the raw data to the GPU; textureMap then holds the texture
					// under its extension.
					texture.Apply();
					textureMap[extension] = texture;
					return Unit.Default;
				}));
			});
			IObservable<IList<Unit>> loadTextureObservable = Observable.Zip(loadTextureObservableList);
			return loadTextureObservable.StartAsCoroutine(onLoadTextureRaiseError);
		}

		/// <summary>
		/// Follows the same flow as LoadTextures: bytes are read on the thread pool, then
		/// AudioInformation is decoded and the clip is built on the main thread and stored in
		/// audioClipMap under its extension.
		/// </summary>
		private Coroutine LoadAudios() {
			List<IObservable<Unit>> loadAudioObservableList = new List<IObservable<Unit>>();
			_extensionList.ForEach((string extension) => {
				loadAudioObservableList.Add(Observable.Start<byte[]>(delegate () { 
					return File.ReadAllBytes(informationMapMap[extension][AssetArchive.Information.AssetArchiveType.Data].GetTemporaryFilePath());
				}, Scheduler.ThreadPool).ObserveOnMainThread().Select(delegate(byte[] x) {
					ObjectPacker unpacker = new ObjectPacker();
					AudioInformation audioInformation = unpacker.Unpack<AudioInformation>(File.ReadAllBytes(informationMapMap[extension][AssetArchive.Information.AssetArchiveType.Information].GetTemporaryFilePath()));
					AudioClip audioClip = AudioClip.Create(audioInformation.name, audioInformation.sampleLength, audioInformation.channelCount, audioInformation.frequency, audioInformation.isStreaming);
					// Reinterprets the raw bytes as 32-bit floats: 8000 bytes give 2000 samples. A
					// length not divisible by 4 makes BlockCopy throw, since the array then holds
					// fewer bytes than are copied.
					float[] samples = new float[x.Length / 4]; Buffer.BlockCopy(x, 0, samples, 0, x.Length);
					audioClip.SetData(samples, 0);
					audioClipMap[extension] = audioClip;
					return Unit.Default;
				}));
			});
			IObservable<IList<Unit>> loadAudioObservable = Observable.Zip(loadAudioObservableList);
			return loadAudioObservable.StartAsCoroutine(onLoadAudioRaiseError);
		}

		/// <summary>
		/// Deletes both download files of every extension at each entry's own version; files of
		/// other versions stay.
		/// </summary>
		public void RemoveDownloadFiles() {
			foreach (KeyValuePair<string, Dictionary<AssetArchive.Information.AssetArchiveType, AssetArchive.Information>> entryA in informationMapMap) {
				foreach (KeyValuePair<AssetArchive.Information.AssetArchiveType, AssetArchive.Information> entryB in entryA.Value) {
					entryB.Value.RemoveDownloadFile();
				}
			}	
		}

		public void RemoveTemporaryFiles() {
			foreach (KeyValuePair<string, Dictionary<AssetArchive.Information.AssetArchiveType, AssetArchive.Information>> entryA in informationMapMap) {
				foreach (KeyValuePair<AssetArchive.Information.AssetArchiveType, AssetArchive.Information> entryB in entryA.Value) {
					entryB.Value.RemoveTemporaryFile();
				}
			}	
		}

        /// <summary>
        /// onDownloadComplete must be non-null, because the error path and the final Success call
        /// invoke it without a check. An error ends the coroutine with yield break, so Success is
        /// not reported in that case.
        /// </summary>
        private IEnumerator Download(OnDownloadCompleteDelegate onDownloadComplete, bool force = false) {
            if(!Directory.Exists(GetDownloadDirectoryPath(ri.version))) { Directory.CreateDirectory(GetDownloadDirectoryPath(ri.version)); }

            // In the editor, files are copied from SupportingAssets instead of fetched, and no
            // Exists status is reported for skipped files.
            if(UnityEngine.Application.isEditor) {
                foreach (var entry1 in informationMapMap) {
                    foreach (var entry2 in entry1.Value) {
						// The check covers both files of the extension, so when the pair already
						// exists, each of its two entries is skipped.
						if(true == ExistsDownloadFile(entry1.Key) && false == force) { continue; }
						// Waits while more than three requests are outstanding. Coroutines
						// interleave only at yields, so nothing can run between this check and the
						// increment after it, which allows at most four requests at once.
						while((_downloadingCount - _downloadedCount) > 3) { yield return null; }
		                _downloadingCount++;
                        // File.Copy overwrites the target if it already exists.
                        File.Copy(entry2.Value.GetAssetArchiveFilePathInEditor(), entry2.Value.GetDownloadFilePath(), true);
						_downloadedCount++;
                    }
                }
            } else {
                
                foreach (var entry1 in informationMapMap) {
                    foreach (var entry2 in entry1.Value) {
                        // Each entry of an already downloaded pair reports Exists. With
                        // downloadOnly set, LoadCoroutine calls onSuccess for these as well as for
                        // the final Success.
                        if(true == ExistsDownloadFile(entry1.Key) && false == force) {
                            if(null != onDownloadComplete) { onDownloadComplete(DownloadStatus.Exists, null); } continue; 
                        }

						while((_downloadingCount - _downloadedCount) > 3) { yield return null; }
                        _downloadingCount++;

                        byte[] data = null;
                        Exception error = null;

                        Action<byte[]> onSuccess = delegate(byte[] x) { data = x; };
                        // Records the error so the coroutine stops after the yield, and reports a
                        // TimeoutException raised by Timeout as the Timeout status.
                        Action<Exception> onInternalError = delegate(Exception e) { error = e; onDownloadComplete(e is TimeoutException ? DownloadStatus.Timeout : DownloadStatus.Failure, e.Message); }; 

                        // Fetches the Data or Information file by adding the type suffix to the
                        // extension, with a 300-second timeout. Finally raises _downloadedCount on
                        // success and error alike, so a failed request does not keep its throttle
                        // slot.
                        yield return ObservableWWW.GetAndGetBytes(GetAssetArchiveFileURL(entry1.Key + AssetArchive.Information.EXTENSION_SUFFIX_MAP[entry2.Key])).Timeout(TimeSpan.FromSeconds(300)).Finally(() => _downloadedCount++).StartAsCoroutine(onSuccess, onInternalError);
                        if(null != error) { yield break; }

                        // Runs off the main thread through Observable.Start; data has already been
                        // set by onSuccess when this runs.
                        Action write = delegate() { File.WriteAllBytes(entry2.Value.GetDownloadFilePath(), data); };

                        yield return Observable.Start(write).StartAsCoroutine();

                        // After the new file is written, copies of earlier versions of the same
                        // entry are deleted.
                        entry2.Value.RemoveOldDownloadFile();
                    }
                }
            }

            onDownloadComplete(DownloadStatus.Success, null);
        }

		/// <summary>
		/// Writes the encoded form of a file. From outside in, the layout is salt and AES when
		/// Crypt is set, then gzip when Compress is set, then the raw bytes.
		/// </summary>
		private static void Pack(string sourceFilePath, string destinationFilePath, AssetArchive.Options options) {
            using (FileStream f_w = new FileStream(destinationFilePath, FileMode.Create, FileAccess.Write)) {
                AssetArchive.Encrypt(f_w, sourceFilePath, options);
            }
        }

		/// <summary>
		/// Uses AES-128 in CBC mode with PKCS7 padding. The key comes from Rfc2898DeriveBytes over
		/// PASSPHRASE and a random 16-byte salt with 1000 iterations, and the same salt serves as
		/// IV. The salt goes in clear onto the underlying stream ahead of the ciphertext, because
		/// the CryptoStream emits nothing until Compress writes to it.
		/// </summary>
		private static void Encrypt(Stream s_w, string sourceFilePath, AssetArchive.Options options) {
            if((options & AssetArchive.Options.Crypt) == AssetArchive.Options.Crypt) {
                using (AesManaged aesManaged = new AesManaged()) {
                    byte[] salt = new byte[16]; new RNGCryptoServiceProvider().GetNonZeroBytes(salt);
                    aesManaged.BlockSize = 128; aesManaged.KeySize = 128; aesManaged.Mode = CipherMode.CBC; aesManaged.Padding = PaddingMode.PKCS7;
                    aesManaged.Key = new Rfc2898DeriveBytes(PASSPHRASE, salt, 1000).GetBytes(16); aesManaged.IV = salt;
                    using (CryptoStream c_w = new CryptoStream(s_w, aesManaged.CreateEncryptor(aesManaged.Key, aesManaged.IV), CryptoStreamMode.Write)) {
                        // Disposing c_w flushes the final padded block, after Compress has already
                        // closed its gzip layer.
                        s_w.Write(salt, 0, 16); Compress(c_w, sourceFilePath, options);
                    }
                }
            } else {
                Compress(s_w, sourceFilePath, options);
            }
		}

		private static void Compress(Stream s_w, string sourceFilePath, AssetArchive.Options options) {
            if((options & AssetArchive.Options.Compress) == AssetArchive.Options.Compress) {
                // leaveOpen is true, so disposing the gzip stream writes its trailer without
                // closing the stream beneath, which the caller disposes itself.
                using (GZipStream g_w = new GZipStream(s_w, CompressionMode.Compress, CompressionLevel.BestSpeed, true)) {
                    WriteAllBytes(g_w, sourceFilePath, options);
                }                
            } else {
                WriteAllBytes(s_w, sourceFilePath, options);
            }
		}

		private static void WriteAllBytes(Stream s_w, string sourceFilePath, AssetArchive.Options options) {
            using (FileStream s_r = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read)) {
                AssetArchive.CopyAllBytes(s_r, s_w, options);
            }
		}

		/// <summary>
		/// Reverses the encoding written by Pack; options must match the ones used when encoding,
		/// since they decide which layers are peeled off.
		/// </summary>
		private static void Unpack(string sourceFilePath, string destinationFilePath, AssetArchive.Options options) {
            using (FileStream f_r = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read)) {
                AssetArchive.Decrypt(f_r, destinationFilePath, options);
            }
		}

		private static void Decrypt(Stream s_r, string destinationFilePath, AssetArchive.Options options) {
            if((options & AssetArchive.Options.Crypt) == AssetArchive.Options.Crypt) {
                using (AesManaged aesManaged = new AesManaged()) {
                    // Reads back the clear salt that Encrypt wrote first, then derives the same
                    // key and IV from it.
                    byte[] salt = new byte[16]; s_r.Read(salt, 0, 16);
                    aesManaged.BlockSize = 128; aesManaged.KeySize = 128; aesManaged.Mode = CipherMode.CBC; aesManaged.Padding = PaddingMode.PKCS7;
                    aesManaged.Key = new Rfc2898DeriveBytes(PASSPHRASE, salt, 1000).GetBytes(16); aesManaged.IV = salt;
                    using (ICryptoTransform i_t = aesManaged.CreateDecryptor(aesManaged.Key, aesManaged.IV)) {
                        using (CryptoStream c_r = new CryptoStream(s_r, i_t, CryptoStreamMode.Read)) {
                            Decompress(c_r, destinationFilePath, options);
                        }
                    }
                }
            } else {
                Decompress(s_r, destinationFilePath, options);
            }
		}

		private static void Decompress(Stream s_r, string destinationFilePath, AssetArchive.Options options) {
            if((options & AssetArchive.Options.Compress) == AssetArchive.Options.Compress) {
                // leaveOpen keeps the decrypting or file stream open for the caller to dispose.
                using (GZipStream g_r = new GZipStream(s_r, CompressionMode.Decompress, CompressionLevel.BestSpeed, true)) {
                    ReadAllBytes(g_r, destinationFilePath, options);
                }  
            } else {
                AssetArchive.ReadAllBytes(s_r, destinationFilePath, options);
            }
		}

		private static void ReadAllBytes(Stream s_r, string destinationFilePath, AssetArchive.Options options) {
            using (FileStream s_w = new FileStream(destinationFilePath, FileMode.Create, FileAccess.Write)) {
                AssetArchive.CopyAllBytes(s_r, s_w, options);
            }
		}

		/// <summary>
		/// Copies in 4096-byte chunks until Read returns 0; a 10000-byte source takes reads of
		/// 4096, 4096 and 1808 bytes.
		/// </summary>
		private static void CopyAllBytes(Stream source, Stream destination, AssetArchive.Options options) {
			int read = 0; int length = 4096; byte[] bytes = new byte[length];
			while((read = source.Read(bytes, 0, length)) > 0) {
				destination.Write(bytes, 0, read);
				if(!source.CanRead) { break; }
				if(!destination.CanWrite) { break; }
			}
		}

        /// <summary>
        /// On iOS and tvOS, any @ in the URL is escaped as %40.
        /// </summary>
        private string GetAssetArchiveFileURL(string extension) {
            string assetArchiveFileURL = ri.CreateAssetArchiveURL(extension);
            if(RuntimePlatform.IPhonePlayer == UnityEngine.Application.platform || RuntimePlatform.tvOS == UnityEngine.Application.platform) {
                assetArchiveFileURL = assetArchiveFileURL.Replace("@", "%40");
            }
            return assetArchiveFileURL;
        }

		/// <summary>
		/// Version 3 maps to &lt;persistent&gt;/AssetArchives/000003, which matches the six-digit
		/// version in listing lines.
		/// </summary>
		private static string GetDownloadDirectoryPath(int assetArchiveVersion) {
            return Utilities.IO.Path.CombineAll(Utilities.Application.persistentDataPath, AssetArchive.BASE_DIRECTORY_NAME, String.Format("{0:D6}", assetArchiveVersion));
		}

		/// <summary>
		/// Shared by all versions, so cache files for different versions of the same resource use
		/// the same name.
		/// </summary>
		private static string GetTemporaryDirectoryPath() {
            return Utilities.IO.Path.CombineAll(Utilities.Application.persistentDataPath, AssetArchive.CACHE_DIRECTORY_NAME, AssetArchive.BASE_DIRECTORY_NAME);
		}

        /// <summary>
        /// Always uses the Editor platform folder, whatever PlatformType the entry has.
        /// </summary>
        private static string GetAssetArchiveDirectoryPathInEditor(int assetArchiveVersion) {
            string platformDirectoryName = "Editor";
            return Utilities.IO.Path.CombineAll(Utilities.Application.dataPath, "SupportingAssets", AssetArchive.BASE_DIRECTORY_NAME, String.Format("{0:D6}", assetArchiveVersion), platformDirectoryName);
        }

		private static string GetTemporaryDirectoryPathInEditor() {
            return Utilities.IO.Path.CombineAll(Utilities.Application.dataPath, "TemporaryAssets", AssetArchive.BASE_DIRECTORY_NAME);
		}

        /// <summary>
        /// True for an empty extension list; otherwise every extension needs both its Data and its
        /// Information file.
        /// </summary>
        private bool ExistsDownloadFiles() {
			foreach (string extension in _extensionList) {
				if(false == ExistsDownloadFile(extension)) { return false; }
			}
			return true;
        }

		/// <summary>
		/// Both files of the pair must exist; one file alone counts as missing, which makes
		/// LoadCoroutine download again.
		/// </summary>
		private bool ExistsDownloadFile(string extension) {
			return File.Exists(informationMapMap[extension][AssetArchive.Information.AssetArchiveType.Data].GetDownloadFilePath())
				&& File.Exists(informationMapMap[extension][AssetArchive.Information.AssetArchiveType.Information].GetDownloadFilePath());
		}

        private bool ExistsTemporaryFiles() {
			foreach (string extension in _extensionList) {
				if(false == ExistsTemporaryFile(extension)) { return false; }
			}
            return true;
		}

		private bool ExistsTemporaryFile(string extension) {
			return File.Exists(informationMapMap[extension][AssetArchive.Information.AssetArchiveType.Data].GetTemporaryFilePath())
				&& File.Exists(informationMapMap[extension][AssetArchive.Information.AssetArchiveType.Information].GetTemporaryFilePath());
		}

        /// <summary>
        /// Any platform other than iPhone, tvOS and Android, including desktop players, maps to
        /// Editor.
        /// </summary>
        private static AssetArchive.Information.PlatformType DeterminatePlatformType() {
            AssetArchive.Information.PlatformType platformType = AssetArchive.Information.PlatformType.Editor;
            switch (UnityEngine.Application.platform) {
                case RuntimePlatform.IPhonePlayer:
                    platformType = AssetArchive.Information.PlatformType.iOS;     break;
                case RuntimePlatform.tvOS:
                    platformType = AssetArchive.Information.PlatformType.tvOS;     break;
                case RuntimePlatform.Android:
                    platformType = AssetArchive.Information.PlatformType.Android; break;
            }
            return platformType;
        }
	}
}
