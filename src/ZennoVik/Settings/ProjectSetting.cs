/*
 * Singleton settings asset for project-wide build and store values: feature flags, app and store
 * identifiers, asset archive options and versions, and three string arrays of file names and
 * linker flags. Every setter calls Apply only when the new value differs, and several flag setters
 * also call ApplyScriptingDefineSymbols. Each array has a get-copy, set-at-index, append and
 * remove-last helper, and these replace or edit the backing array and then call Apply.
 */
namespace ZennoVik.Settings {
	using System;
	using System.Collections.Generic;
	using ZennoVik;
	using ZennoVik.Libraries;
	using ZennoVik.Utilities;
	
	public class ProjectSetting : SettingAbstract<ProjectSetting> {
		[UnityEngine.SerializeField]private DimensionMode _dimensionMode;
		public DimensionMode dimensionMode {
			get { return _dimensionMode; }
			// Changing the dimension mode also calls ApplyScriptingDefineSymbols, as do the IAP,
			// analytics, Kinect and System.Drawing flags.
			set { if (_dimensionMode != value) { _dimensionMode = value; Apply(); ApplyScriptingDefineSymbols(); } }
		}

		[UnityEngine.SerializeField]private bool _useUnityIAP;
		public bool useUnityIAP {
			get { return _useUnityIAP; }
			set { if (_useUnityIAP != value) { _useUnityIAP = value; Apply(); ApplyScriptingDefineSymbols(); } }
		}

		[UnityEngine.SerializeField]private bool _useUnityAnalytics;
		public bool useUnityAnalytics {
			get { return _useUnityAnalytics; }
			set { if (_useUnityAnalytics != value) { _useUnityAnalytics = value; Apply(); ApplyScriptingDefineSymbols(); } }
		}

		[UnityEngine.SerializeField]private bool _useRecording;
		public bool useRecording {
			get { return _useRecording; }
			// Unlike its neighbouring flags, this setter calls only Apply.
			set { if (_useRecording != value) { _useRecording = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private bool _useKinect;
		public bool useKinect {
			get { return _useKinect; }
			set { if (_useKinect != value) { _useKinect = value; Apply(); ApplyScriptingDefineSymbols(); } }
		}

		[UnityEngine.SerializeField]private bool _useSystemDrawingDLL;
		public bool useSystemDrawingDLL {
			get { return _useSystemDrawingDLL; }
			set { if (_useSystemDrawingDLL != value) { _useSystemDrawingDLL = value; Apply(); ApplyScriptingDefineSymbols(); } }
		}

		[UnityEngine.SerializeField]private string _appIdentifier = string.Empty;
		public string appIdentifier {
			get { return _appIdentifier; }
			set { if (_appIdentifier != value) { _appIdentifier = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private string _googlePlayPackageName = string.Empty;
		public string googlePlayPackageName {
			get { return _googlePlayPackageName; }
			set { if (_googlePlayPackageName != value) { _googlePlayPackageName = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private int _appStoreAppleId;
		public int appStoreAppleId {
			get { return _appStoreAppleId; }
			set { if (_appStoreAppleId != value) { _appStoreAppleId = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private string _GCMSenderId = string.Empty;
		public string GCMSenderId {
			get { return _GCMSenderId; }
			set { if (_GCMSenderId != value) { _GCMSenderId = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private string _provisioningProfileIdentifier = string.Empty;
		public string provisioningProfileIdentifier {
			get { return _provisioningProfileIdentifier; }
			set { if (_provisioningProfileIdentifier != value) { _provisioningProfileIdentifier = value; Apply(); } }
		}
		
		/// <summary>
		/// Arrays start empty rather than null so Length checks and list copies work before
		/// anything is added.
		/// </summary>
		[UnityEngine.SerializeField]private string[] _appendObjcArcFlagFiles = new string[0];
		[UnityEngine.SerializeField]private string[] _appendNoObjcArcFlagFiles = new string[0];

		[UnityEngine.SerializeField]private string[] _appendOtherLinkerFlags = new string[0];

		/// <summary>
		/// The array setters compare references, so editing an element in place never reaches them;
		/// the Set helpers below call Apply themselves.
		/// </summary>
		public string[] appendObjcArcFlagFiles {
			get { return _appendObjcArcFlagFiles; }
			set { if (_appendObjcArcFlagFiles != value) { _appendObjcArcFlagFiles = value; Apply(); } }
		}

		public string[] appendNoObjcArcFlagFiles {
			get { return _appendNoObjcArcFlagFiles; }
			set { if (_appendNoObjcArcFlagFiles != value) { _appendNoObjcArcFlagFiles = value; Apply(); } }
		}

		public string[] appendOtherLinkerFlags {
			get { return _appendOtherLinkerFlags; }
			set { if (_appendOtherLinkerFlags != value) { _appendOtherLinkerFlags = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private bool _usePVRContainer;
		public bool usePVRContainer {
			get { return _usePVRContainer; }
			set { if (_usePVRContainer != value) { _usePVRContainer = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private AssetArchive.Options _assetArchiveOptions = AssetArchive.Options.Compress;
		public AssetArchive.Options assetArchiveOptions {
			get { return _assetArchiveOptions; }
			set { if (_assetArchiveOptions != value) { _assetArchiveOptions = value; Apply(); } }
		}

		[UnityEngine.SerializeField]private int _assetBundleVersion;
		public int assetBundleVersion {
			get { return _assetBundleVersion; }
			set { if (_assetBundleVersion != value) { _assetBundleVersion = value; Apply(); } }
		}
		
		[UnityEngine.SerializeField]private int _assetArchiveVersion;
		public int assetArchiveVersion {
			get { return _assetArchiveVersion; }
			set { if (_assetArchiveVersion != value) { _assetArchiveVersion = value; Apply(); } }
		}

		/// <summary>
		/// Returns the last dot-separated segment: "com.example.game" gives "game", an identifier
		/// without a dot is returned whole, and "a.b." gives "b" because empty entries are dropped.
		/// </summary>
		public string GetApplicationNamePhysical() {
			if (string.IsNullOrEmpty (appIdentifier)) {
				return string.Empty;
			}

			var splitted = appIdentifier.Split (new string[]{ "." }, StringSplitOptions.RemoveEmptyEntries);
			return splitted [splitted.Length - 1];
		}

		/// <summary>
		/// Returns a copy, so changes to the list do not touch the setting.
		/// </summary>
		public List<string> GetAppendObjcArcFileList() {
			return new List<string>(this.appendObjcArcFlagFiles);
		}

		/// <summary>
		/// An index at or past the end is ignored silently; a negative index throws from the array
		/// access. The write is in place, so arrays already handed out by the getter see it.
		/// </summary>
		public void SetAppendObjcArcFile(int index, string fileName) {
			if (this._appendObjcArcFlagFiles.Length <= index) {
				return;
			}
			if (this._appendObjcArcFlagFiles[index] != fileName) {
				this._appendObjcArcFlagFiles[index] = fileName;
				this.Apply();
			}
		}

		/// <summary>
		/// Builds an array one element longer; assigning it through the property calls Apply
		/// because the reference changes.
		/// </summary>
		public void AddAppendObjcArcFlagFile(string fileName) {
			var list = new List<string>(this.appendObjcArcFlagFiles);
			list.Add(fileName);

			this.appendObjcArcFlagFiles = list.ToArray();

			this.Apply();
		}

		/// <summary>
		/// Copies all but the last element, so ["a","b","c"] becomes ["a","b"]; on an empty array
		/// the loop runs zero times, the result stays empty and Apply still runs.
		/// </summary>
		public void RemoveLastAppendObjcArcFlagFile(){
			var list = new List<string> ();
			for (int i = 0 ; i < (appendObjcArcFlagFiles.Length - 1) ; i ++) {
				list.Add(appendObjcArcFlagFiles[i]);
			}
			appendObjcArcFlagFiles = list.ToArray ();
			
			this.Apply();
		}

		/// <summary>
		/// The next four methods apply the same rules to the no-ARC file array.
		/// </summary>
		public List<string> GetAppendNoObjcArcFileList() {
			return new List<string>(this.appendNoObjcArcFlagFiles);
		}
		
		public void SetAppendNoObjcArcFile(int index, string fileName) {
			if (this._appendNoObjcArcFlagFiles.Length <= index) {
				return;
			}
			if (this._appendNoObjcArcFlagFiles[index] != fileName) {
				this._appendNoObjcArcFlagFiles[index] = fileName;
				this.Apply();
			}
		}
		
		public void AddAppendNoObjcArcFlagFile(string fileName) {
			var list = new List<string>(this.appendNoObjcArcFlagFiles);
			list.Add(fileName);
			
			this.appendNoObjcArcFlagFiles = list.ToArray();
			
			this.Apply();
		}
		
		public void RemoveLastAppendNoObjcArcFlagFile(){
			var list = new List<string> ();
			for (int i = 0 ; i < (appendNoObjcArcFlagFiles.Length - 1) ; i ++) {
				list.Add(appendNoObjcArcFlagFiles[i]);
			}
			appendNoObjcArcFlagFiles = list.ToArray ();
			
			this.Apply();
		}

		/// <summary>
		/// The next four methods apply the same rules to the other-linker-flags array.
		/// </summary>
		public List<string> GetAppendOtherLinkerFlagList() {
			return new List<string>(this.appendOtherLinkerFlags);
		}
		
		public void SetAppendOtherLinkerFlag(int index, string flagName) {
			if (this._appendOtherLinkerFlags.Length <= index) {
				return;
			}
			if (this._appendOtherLinkerFlags[index] != flagName) {
				this._appendOtherLinkerFlags[index] = flagName;
				this.Apply();
			}
		}
		
		public void AddAppendOtherLinkerFlag(string flagName) {
			var list = new List<string>(this.appendOtherLinkerFlags);
			list.Add(flagName);
			
			this.appendOtherLinkerFlags = list.ToArray();
			
			this.Apply();
		}
		
		public void RemoveLastAppendOtherLinkerFlag() {
			var list = new List<string> ();
			for (int i = 0 ; i < (appendOtherLinkerFlags.Length - 1) ; i ++) {
				list.Add(appendOtherLinkerFlags[i]);
			}
			appendOtherLinkerFlags = list.ToArray ();
			
			this.Apply();
		}

		/// <summary>
		/// Static and parameterless, so it takes nothing from the instance whose setter called it.
		/// </summary>
		public static void ApplyScriptingDefineSymbols() {
		}
	}
}
