/*
 * Holds build-pipeline configuration as Unity-serialized private fields, each exposed through a
 * public property. The fields cover build flags, a revision string, asset archive and asset bundle
 * URLs for production and development in CDN and raw forms, per-platform export directories and
 * command-line tool paths. Every setter follows one shape: it compares the incoming value with the
 * stored one and, only when they differ, stores it and calls Apply, inherited from
 * SettingAbstract<BuildSetting>. Getters return the field unchanged. No member validates, trims or
 * combines values.
 */
using UnityEngine;

namespace ZennoVik.Settings
{
    public class BuildSetting : SettingAbstract<BuildSetting>
    {
        /// <summary>
        /// The six booleans through _executePush default to false and the strings below default to
        /// string.Empty, so a newly created instance has every flag off and every text value empty
        /// rather than null.
        /// </summary>
        [SerializeField]
        private bool _developmentBuild = false;

        [SerializeField]
        private bool _linkAssetArchiveResource = false;

        [SerializeField]
        private bool _linkAssetBundleResource = false;

        [SerializeField]
        private bool _cleanBuild = false;

        [SerializeField]
        private bool _executeBuild = false;

        [SerializeField]
        private bool _executePush = false;

        /// <summary>
        /// A free-form revision string; nothing here parses or formats it.
        /// </summary>
        [SerializeField]
        private string _appBuildRevision = string.Empty;

        /// <summary>
        /// Eight URL fields form a grid: asset archive or asset bundle, production or development,
        /// CDN or raw. Each is independent and stays empty until set.
        /// </summary>
        [SerializeField]
        private string _URLAssetArchiveProductionCDN = string.Empty;

        [SerializeField]
        private string _URLAssetArchiveProductionRaw = string.Empty;

        [SerializeField]
        private string _URLAssetArchiveDevelopmentCDN = string.Empty;

        [SerializeField]
        private string _URLAssetArchiveDevelopmentRaw = string.Empty;

        [SerializeField]
        private string _URLAssetBundleProductionCDN = string.Empty;

        [SerializeField]
        private string _URLAssetBundleProductionRaw = string.Empty;

        [SerializeField]
        private string _URLAssetBundleDevelopmentCDN = string.Empty;

        [SerializeField]
        private string _URLAssetBundleDevelopmentRaw = string.Empty;

        /// <summary>
        /// These two flags sit beside the URL grid, but no member of this class consults them when
        /// returning a URL.
        /// </summary>
        [SerializeField]
        private bool _assetArchiveUseCDN = false;

        [SerializeField]
        private bool _assetBundleUseCDN = false;

        /// <summary>
        /// The iOS and tvOS Xcode projects, the Android project and the Windows project each get a
        /// separate export directory string, so one platform's path never defaults to another's.
        /// </summary>
        [SerializeField]
        private string _pathToDirectoryExportXcodeProject_for_iOS = string.Empty;

        [SerializeField]
        private string _pathToDirectoryExportXcodeProject_for_tvOS = string.Empty;

        [SerializeField]
        private string _pathToDirectoryExportAndroidProject = string.Empty;

        [SerializeField]
        private string _pathToDirectoryExportWindowsProject = string.Empty;

        [SerializeField]
        private string _pathToDirectoryAndroidHome = string.Empty;

        /// <summary>
        /// Each _pathToCommand field holds one location string per tool. The empty default is
        /// stored and returned as is, with no lookup on a search path in this class.
        /// </summary>
        [SerializeField]
        private string _pathToCommandGit = string.Empty;

        [SerializeField]
        private string _pathToCommandGradle = string.Empty;

        [SerializeField]
        private string _pathToCommandMaven = string.Empty;

        [SerializeField]
        private string _pathToCommandXcodebuild = string.Empty;

        [SerializeField]
        private string _pathToCommandXcrun = string.Empty;

        [SerializeField]
        private string _pathToCommandDgate = string.Empty;

        [SerializeField]
        private string _pathToCommandImageMagick = string.Empty;

        [SerializeField]
        private string _pathToCommandTexturePacker = string.Empty;

        [SerializeField]
        private string _slackUserName = string.Empty;

        /// <summary>
        /// For a bool property, toggling true then false calls Apply twice, while assigning the
        /// value already held calls it zero times.
        /// </summary>
        public bool developmentBuild
        {
            set
            {
                // This guard keeps redundant writes from running Apply; every property in the
                // class repeats it.
                if (_developmentBuild != value)
                {
                    _developmentBuild = value;
                    // Apply runs after the field assignment, so whatever it does sees the new
                    // value.
                    Apply();
                }
            }
            get
            {
                return _developmentBuild;
            }
        }

        /// <summary>
        /// Archive and bundle each have a link flag, a URL grid and a CDN flag. The class keeps the
        /// two families separate and never derives one from the other.
        /// </summary>
        public bool linkAssetArchiveResource
        {
            set
            {
                if (_linkAssetArchiveResource != value)
                {
                    _linkAssetArchiveResource = value;
                    Apply();
                }
            }
            get
            {
                return _linkAssetArchiveResource;
            }
        }

        public bool linkAssetBundleResource
        {
            set
            {
                if (_linkAssetBundleResource != value)
                {
                    _linkAssetBundleResource = value;
                    Apply();
                }
            }
            get
            {
                return _linkAssetBundleResource;
            }
        }

        /// <summary>
        /// cleanBuild, executeBuild and executePush are stored independently and the class enforces
        /// no combination, so executePush may be true while executeBuild is false.
        /// </summary>
        public bool cleanBuild
        {
            set
            {
                if (_cleanBuild != value)
                {
                    _cleanBuild = value;
                    Apply();
                }
            }
            get
            {
                return _cleanBuild;
            }
        }

        public bool executeBuild
        {
            set
            {
                if (_executeBuild != value)
                {
                    _executeBuild = value;
                    Apply();
                }
            }
            get
            {
                return _executeBuild;
            }
        }

        public bool executePush
        {
            set
            {
                if (_executePush != value)
                {
                    _executePush = value;
                    Apply();
                }
            }
            get
            {
                return _executePush;
            }
        }

        /// <summary>
        /// String != compares by value, so assigning an equal string built elsewhere skips Apply.
        /// Null and string.Empty are unequal, so assigning null over the default stores null and
        /// calls Apply.
        /// </summary>
        public string appBuildRevision
        {
            set
            {
                if (_appBuildRevision != value)
                {
                    _appBuildRevision = value;
                    Apply();
                }
            }
            get
            {
                return _appBuildRevision;
            }
        }

        /// <summary>
        /// URL setters store the text exactly as given, with no check for a scheme, a host or a
        /// trailing slash.
        /// </summary>
        public string URLAssetArchiveProductionCDN
        {
            set
            {
                if (_URLAssetArchiveProductionCDN != value)
                {
                    _URLAssetArchiveProductionCDN = value;
                    Apply();
                }
            }
            get
            {
                return _URLAssetArchiveProductionCDN;
            }
        }

        /// <summary>
        /// The raw URL is kept alongside the CDN one, and both may be set at the same time.
        /// </summary>
        public string URLAssetArchiveProductionRaw
        {
            set
            {
                if (_URLAssetArchiveProductionRaw != value)
                {
                    _URLAssetArchiveProductionRaw = value;
                    Apply();
                }
            }
            get
            {
                return _URLAssetArchiveProductionRaw;
            }
        }

        /// <summary>
        /// Development URLs follow the same rules as the production pair above and do not fall back
        /// to it when empty.
        /// </summary>
        public string URLAssetArchiveDevelopmentCDN
        {
            set
            {
                if (_URLAssetArchiveDevelopmentCDN != value)
                {
                    _URLAssetArchiveDevelopmentCDN = value;
                    Apply();
                }
            }
            get
            {
                return _URLAssetArchiveDevelopmentCDN;
            }
        }

        public string URLAssetArchiveDevelopmentRaw
        {
            set
            {
                if (_URLAssetArchiveDevelopmentRaw != value)
                {
                    _URLAssetArchiveDevelopmentRaw = value;
                    Apply();
                }
            }
            get
            {
                return _URLAssetArchiveDevelopmentRaw;
            }
        }

        /// <summary>
        /// The four bundle URLs mirror the four archive URLs one for one, each with its own field
        /// and its own Apply on change.
        /// </summary>
        public string URLAssetBundleProductionCDN
        {
            set
            {
                if (_URLAssetBundleProductionCDN != value)
                {
                    _URLAssetBundleProductionCDN = value;
                    Apply();
                }
            }
            get
            {
                return _URLAssetBundleProductionCDN;
            }
        }

        public string URLAssetBundleProductionRaw
        {
            set
            {
                if (_URLAssetBundleProductionRaw != value)
                {
                    _URLAssetBundleProductionRaw = value;
                    Apply();
                }
            }
            get
            {
                return _URLAssetBundleProductionRaw;
            }
        }

        public string URLAssetBundleDevelopmentCDN
        {
            set
            {
                if (_URLAssetBundleDevelopmentCDN != value)
                {
                    _URLAssetBundleDevelopmentCDN = value;
                    Apply();
                }
            }
            get
            {
                return _URLAssetBundleDevelopmentCDN;
            }
        }

        public string URLAssetBundleDevelopmentRaw
        {
            set
            {
                if (_URLAssetBundleDevelopmentRaw != value)
                {
                    _URLAssetBundleDevelopmentRaw = value;
                    Apply();
                }
            }
            get
            {
                return _URLAssetBundleDevelopmentRaw;
            }
        }

        /// <summary>
        /// This flag has no effect inside the class: URLAssetArchiveProductionCDN and
        /// URLAssetArchiveProductionRaw keep returning their own values whatever it holds.
        /// </summary>
        public bool assetArchiveUseCDN
        {
            set
            {
                if (_assetArchiveUseCDN != value)
                {
                    _assetArchiveUseCDN = value;
                    Apply();
                }
            }
            get
            {
                return _assetArchiveUseCDN;
            }
        }

        /// <summary>
        /// The same holds for bundles: this flag does not change what any bundle URL getter
        /// returns.
        /// </summary>
        public bool assetBundleUseCDN
        {
            set
            {
                if (_assetBundleUseCDN != value)
                {
                    _assetBundleUseCDN = value;
                    Apply();
                }
            }
            get
            {
                return _assetBundleUseCDN;
            }
        }

        /// <summary>
        /// Directory paths are stored verbatim, relative or absolute, with no normalization,
        /// separator handling or existence check.
        /// </summary>
        public string pathToDirectoryExportXcodeProject_for_iOS
        {
            set
            {
                if (_pathToDirectoryExportXcodeProject_for_iOS != value)
                {
                    _pathToDirectoryExportXcodeProject_for_iOS = value;
                    Apply();
                }
            }
            get
            {
                return _pathToDirectoryExportXcodeProject_for_iOS;
            }
        }

        public string pathToDirectoryExportXcodeProject_for_tvOS
        {
            set
            {
                if (_pathToDirectoryExportXcodeProject_for_tvOS != value)
                {
                    _pathToDirectoryExportXcodeProject_for_tvOS = value;
                    Apply();
                }
            }
            get
            {
                return _pathToDirectoryExportXcodeProject_for_tvOS;
            }
        }

        public string pathToDirectoryExportAndroidProject
        {
            set
            {
                if (_pathToDirectoryExportAndroidProject != value)
                {
                    _pathToDirectoryExportAndroidProject = value;
                    Apply();
                }
            }
            get
            {
                return _pathToDirectoryExportAndroidProject;
            }
        }

        /// <summary>
        /// The Windows export path is independent of the mobile ones above.
        /// </summary>
        public string pathToDirectoryExportWindowsProject
        {
            set
            {
                if (_pathToDirectoryExportWindowsProject != value)
                {
                    _pathToDirectoryExportWindowsProject = value;
                    Apply();
                }
            }
            get
            {
                return _pathToDirectoryExportWindowsProject;
            }
        }

        /// <summary>
        /// Held like the export directories above. An empty value stays empty; this class does not
        /// fill it from an environment variable.
        /// </summary>
        public string pathToDirectoryAndroidHome
        {
            set
            {
                if (_pathToDirectoryAndroidHome != value)
                {
                    _pathToDirectoryAndroidHome = value;
                    Apply();
                }
            }
            get
            {
                return _pathToDirectoryAndroidHome;
            }
        }

        /// <summary>
        /// Setting the same path twice runs Apply once, because the second write matches the stored
        /// string.
        /// </summary>
        public string pathToCommandGit
        {
            set
            {
                if (_pathToCommandGit != value)
                {
                    _pathToCommandGit = value;
                    Apply();
                }
            }
            get
            {
                return _pathToCommandGit;
            }
        }

        /// <summary>
        /// Gradle and Maven paths are independent, so either may stay empty while the other is set.
        /// </summary>
        public string pathToCommandGradle
        {
            set
            {
                if (_pathToCommandGradle != value)
                {
                    _pathToCommandGradle = value;
                    Apply();
                }
            }
            get
            {
                return _pathToCommandGradle;
            }
        }

        public string pathToCommandMaven
        {
            set
            {
                if (_pathToCommandMaven != value)
                {
                    _pathToCommandMaven = value;
                    Apply();
                }
            }
            get
            {
                return _pathToCommandMaven;
            }
        }

        /// <summary>
        /// xcodebuild and xcrun each get their own path, so one is never derived from the other's
        /// directory.
        /// </summary>
        public string pathToCommandXcodebuild
        {
            set
            {
                if (_pathToCommandXcodebuild != value)
                {
                    _pathToCommandXcodebuild = value;
                    Apply();
                }
            }
            get
            {
                return _pathToCommandXcodebuild;
            }
        }

        public string pathToCommandXcrun
        {
            set
            {
                if (_pathToCommandXcrun != value)
                {
                    _pathToCommandXcrun = value;
                    Apply();
                }
            }
            get
            {
                return _pathToCommandXcrun;
            }
        }

        /// <summary>
        /// pathToCommandDgate follows the same store-and-Apply rule as the other command paths;
        /// nothing here treats the value specially.
        /// </summary>
        public string pathToCommandDgate
        {
            set
            {
                if (_pathToCommandDgate != value)
                {
                    _pathToCommandDgate = value;
                    Apply();
                }
            }
            get
            {
                return _pathToCommandDgate;
            }
        }

        /// <summary>
        /// A path containing spaces is kept as typed; the class adds no quoting or escaping.
        /// </summary>
        public string pathToCommandImageMagick
        {
            set
            {
                if (_pathToCommandImageMagick != value)
                {
                    _pathToCommandImageMagick = value;
                    Apply();
                }
            }
            get
            {
                return _pathToCommandImageMagick;
            }
        }

        public string pathToCommandTexturePacker
        {
            set
            {
                if (_pathToCommandTexturePacker != value)
                {
                    _pathToCommandTexturePacker = value;
                    Apply();
                }
            }
            get
            {
                return _pathToCommandTexturePacker;
            }
        }

        /// <summary>
        /// Like the other properties in this class, this setter assigns the field and calls Apply.
        /// </summary>
        public string slackUserName
        {
            set
            {
                // With this guard, Apply runs only when the name actually changes; an identical
                // string, even a different object, does nothing.
                if (_slackUserName != value)
                {
                    _slackUserName = value;
                    Apply();
                }
            }
            get
            {
                return _slackUserName;
            }
        }
    }
}
