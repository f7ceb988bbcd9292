/*
 * Keeps ResourceInformation entries keyed by each entry's key, as a lazily created shared instance
 * that loads itself from a newline-separated text list. Outside tvOS that list lives in persistent
 * storage, seeded from a bundled TextAsset on first run; on tvOS the bundled asset is read
 * directly. Every insertion, whether from disk or from a JSON update fetched over HTTP, goes
 * through Add, so all sources follow the same precedence rules. Save and the HTTP update write the
 * list back to a storage file named after the build revision.
 */
using MiniJSON;
using ZennoVik.Settings;
using ZennoVik.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UniRx;

namespace ZennoVik.Libraries
{
	public class ResourceInformationList : Dictionary<string, ResourceInformation>
	{
    /// <summary>
    /// singleton.
    /// </summary>
    static ResourceInformationList _instance;

    /// <summary>
    /// forces to makes singleton.
    /// </summary>
    public static ResourceInformationList instance
    {
      get
      {
        // The first get creates the list and calls Load once, and later gets return the same
        // object; assigning null through the setter makes the next get build and load a fresh one.
        if (_instance == null)
        {
          _instance = new ResourceInformationList();
          _instance.Load();
        }

        return _instance;
      }
      set { _instance = value; }
    }

    public List<ResourceInformation> list
    {
      get
      {
        // A new copy of the values is built on every access, so Filter iterates a snapshot rather
        // than the dictionary itself.
        var result = new List<ResourceInformation>();
        foreach(var pair in this)
        {
          result.Add(pair.Value);
        }

        return result;
      }
    }

		public new void Add(ResourceInformation ri)
		{
			// On an existing key the new entry is dropped if the stored one is IncludeBinary and
			// the new one is AssetArchive or AssetBundle, if both share that archive or bundle
			// type and the new version is lower, or if the stored one is localized and the new one
			// is not. Otherwise it replaces the old one. For example, stored AssetBundle v3 with
			// incoming v2 keeps v3, while incoming v3 or v4 replaces it.
			if (Exists (ri.key)) {
				if (Find (ri.key).loadType == ResourceInformation.LoadType.IncludeBinary && ri.loadType == ResourceInformation.LoadType.AssetArchive) {
					return;
				}
        else if (Find (ri.key).loadType == ResourceInformation.LoadType.IncludeBinary && ri.loadType == ResourceInformation.LoadType.AssetBundle) {
          return;
        }
        else if (Find (ri.key).loadType == ResourceInformation.LoadType.AssetArchive && ri.loadType == ResourceInformation.LoadType.AssetArchive && ri.version < Find (ri.key).version) {
          return;
        }
        else if (Find (ri.key).loadType == ResourceInformation.LoadType.AssetBundle && ri.loadType == ResourceInformation.LoadType.AssetBundle && ri.version < Find (ri.key).version) {
          return;
        }
        else if (Find(ri.key).localized && !ri.localized)
        {
          return;
        }
      }

			// The indexer is used instead of the base Add, so a duplicate key overwrites instead
			// of throwing.
			this[ri.key] = ri;
		}

    /// <param name="path">path to asset file from project root dir.</param>
    public void AddByAssetPath(string platformName, string path)
		{
      // add prefab, assetarchive or unity3d file only.
      var fileInfo = new FileInfo(path);
      var ri = new ResourceInformation(platformName, path);
      // The extension comparison is case-sensitive, so ".Prefab" is not added.
      if (".prefab" == fileInfo.Extension || ".assetarchive" == fileInfo.Extension || ".unity3d" == fileInfo.Extension) {
        Add(ri);
      }
    }

		public void AddBySerializedString(string serializedString)
    {
			var ri = new ResourceInformation();
			// Deserialized entries still pass through Add, so duplicate lines in a list resolve by
			// the same precedence.
			ri.Deserialize (serializedString);
			Add (ri);
		}

		public bool Exists(string key)
		{
			return ContainsKey (key);
		}

		public bool Exists(ResourceInformation.ResourceType resourceType, string name)
		{
			return Exists (resourceType, name, SettingAbstract<ZennoVikSetting>.instance.ksApplicationId);
		}

		public bool Exists(ResourceInformation.ResourceType resourceType, string name, int applicationId)
		{
			return Exists (ResourceInformation.GenerateKey (resourceType, name, applicationId));
		}

		public ResourceInformation Find(string key)
		{
			if (!Exists (key)) {
				// This parsing only builds the error message. A key that does not match the
				// pattern (including a name with a hyphen) leaves name and type empty. A type
				// digit outside 1 to 6 leaves the type name empty.
				var match = Regex.Match (key, @"^([0-9])\t([^-]*)\t(.*)$");
				var resourceTypeName = string.Empty;
        var name = match.Groups [2].Value;
        var applicationId = 0;
        int.TryParse(match.Groups [3].Value, out applicationId);
      	switch (match.Groups [1].Value) {
					case "1":
						resourceTypeName = "SpriteSheet";
						break;
					case "2":
						resourceTypeName = "RawImage";
						break;
					case "3":
						resourceTypeName = "AudioItem";
						break;
					case "4":
						resourceTypeName = "Font";
						break;
					case "5":
						resourceTypeName = "Particle";
						break;
					case "6":
						resourceTypeName = "Animation";
						break;
				}

				// A missing key always throws here; call Exists first for a non-throwing check.
				throw new ZennoVikException ("\"{0} ({1})\" does not exists in ResourceList.".Sprintf (name, resourceTypeName));
			}

			return this[key];
		}

		public ResourceInformation Find(ResourceInformation.ResourceType resourceType, string name)
		{
			return Find (resourceType, name, SettingAbstract<ZennoVikSetting>.instance.ksApplicationId);
		}

		public ResourceInformation Find(ResourceInformation.ResourceType resourceType, string name, int applicationId)
		{
			return Find (ResourceInformation.GenerateKey (resourceType, name, applicationId));
		}

    public List<ResourceInformation> Filter(ResourceInformation.LoadType loadType)
    {
      var result = new List<ResourceInformation>();
      foreach(var ri in list)
      {
        if (loadType == ri.loadType) {
          result.Add(ri);
        }
      }
      return result;
    }

    public List<ResourceInformation> Filter(ResourceInformation.LoadType loadType, string sceneName)
    {
      // sceneName is inserted unescaped into a case-insensitive prefix pattern, so "Title" matches
      // names such as "title_bg" and "TitleLogo", and regex characters in it are interpreted.
      return Filter(loadType, new Regex("^{0}".Sprintf(sceneName), RegexOptions.IgnoreCase));
    }

    public List<ResourceInformation> Filter(ResourceInformation.LoadType loadType, Regex regex)
    {
      var result = new List<ResourceInformation>();
      foreach(var ri in list)
      {
        if (loadType == ri.loadType) {
          if (regex.IsMatch(ri.name)) result.Add(ri);
        }
      }
      return result;
    }

    /// <summary>
    /// Load ResourceList from inner file.
    /// </summary>
    public void Load(string platformName = "")
		{
			// Load adds to whatever is already held and does not clear existing entries.
			platformName = DeterminatePlatformName (platformName);

			var serializedResourceListText = string.Empty;
			// determine serialized string source.
			if (UnityEngine.Application.platform == RuntimePlatform.tvOS) {
				// tvOS reads the bundled list directly and never touches storage.
				serializedResourceListText = UnityEngine.Resources.Load<TextAsset> (DeterminatePathInPackage(platformName)).text;
			} else {
				if (!File.Exists (DeterminatePathInStorage ())) {
					CopyFromResourcesToStorage (platformName);
				}
				serializedResourceListText = File.ReadAllText (DeterminatePathInStorage ());
			}

			// deserialize resource list.
			foreach (var ri in serializedResourceListText.Split(new string[]{ "\n" }, StringSplitOptions.RemoveEmptyEntries)) {
        // Trim strips a trailing carriage return left by CRLF line endings before deserializing.
        AddBySerializedString(ri.Trim());
			}
		}

    /// <summary>
    /// Save to storage.
    /// </summary>
    public void Save()
		{
			var resourceListText = string.Empty;
			foreach (var keyValuePair in this) {
				// One serialized line per entry; the storage file is overwritten as a whole.
				resourceListText += keyValuePair.Value.Serialize () + "\n";
			}
      SaveToStorage(resourceListText);
		}

		public void Update(string url, Dictionary<string, object> parameters = null)
		{
      // The request starts inside UpdateAsObservable, so it runs even though the result and any
      // error are discarded here.
      UpdateAsObservable(url, parameters);
    }

    public class UpdateInformation
    {
      public bool isUpdated { get; set; }
      public long updateTimestamp { get; set; }
    }

    public IObservable<UpdateInformation> UpdateAsObservable(string url, Dictionary<string, object> parameters = null)
		{
			// A Subject delivers only to current subscribers, so a caller must subscribe before
			// the response arrives or it sees nothing. OnCompleted is never raised.
			var publisher = new Subject<UpdateInformation> ();
			ObservableHTTP.Get (url, parameters).Subscribe (
				onNext: responseText => {
					var info = Json.Deserialize (responseText) as IDictionary;
					if (info == null) {
						publisher.OnError (new ZennoVikException ("ResourceList is invalid JSON format."));
						return;
					}
					var updateTimestamp = -1L;
					// Server numbers arrive as long, hence the casts through long. An empty or
					// null locale maps to Unknown. Every server entry is treated as an AssetBundle
					// and merged through Add's rules.
					if ((bool)info ["is_updated"]) {
						var list = info ["resource_list"] as IList;
						foreach (IDictionary ri in list) {
							Add (new ResourceInformation (
                ResourceInformation.LoadType.AssetBundle,
                (ResourceInformation.ResourceType)(long)ri ["resource_type"],
                (string)ri ["name"],
                string.IsNullOrEmpty((string)ri ["locale"]) ? I18N.Locale.Unknown : ((string)ri ["locale"]).ToEnum<I18N.Locale>(),
                (bool)ri["has_mask"],
                (int)(long)ri ["version"]
              ));
            }
            // The timestamp stays -1 and nothing is saved when the server reports no update.
            updateTimestamp = (long)info["output_timestamp"];
						Save ();
					}
					publisher.OnNext(new UpdateInformation{ isUpdated = (bool)info ["is_updated"], updateTimestamp = updateTimestamp });
				},
				onError: e => {
					publisher.OnError (e);
				}
			);

			return publisher.AsObservable();
		}

    /// <summary>
    /// Delete local ResourceList.
    /// </summary>
    public void Delete()
    {
      // The whole ResourceList directory is removed, including files for other build revisions,
      // while in-memory entries remain.
      if (Directory.Exists(Path.GetDirectoryName(DeterminatePathInStorage()))) {
        Utilities.IO.Directory.DeleteRecursive(Path.GetDirectoryName(DeterminatePathInStorage()));
      }
    }

    static void CopyFromResourcesToStorage(string platformName = "")
		{
			var textAsset = UnityEngine.Resources.Load<TextAsset> (DeterminatePathInPackage(platformName));
			// A missing or empty bundled asset leaves storage untouched.
			if (null == textAsset || string.IsNullOrEmpty (textAsset.text)) {
				return;
			}
      SaveToStorage(textAsset.text);
    }

    static void SaveToStorage(string resourceListText)
    {
      if (!Directory.Exists (Path.GetDirectoryName (DeterminatePathInStorage ()))) {
        Directory.CreateDirectory (Path.GetDirectoryName (DeterminatePathInStorage ()));
      }
      File.WriteAllText (DeterminatePathInStorage (), resourceListText);
    }

    static string DeterminatePathInPackage(string platformName = "")
		{
			// Resources.Load paths have no extension, for example
			// "TextAssets/ResourceList/Android".
			return "TextAssets/ResourceList/{0}".Sprintf (DeterminatePlatformName(platformName));
		}

		static string DeterminatePathInStorage()
		{
			// Keying the file by build revision means a new revision starts again from its bundled
			// copy instead of an older stored list.
			return "{0}/ResourceList/{1}.txt".Sprintf (UnityEngine.Application.persistentDataPath, SettingAbstract<BuildSetting>.instance.appBuildRevision);
		}

    static string DeterminatePlatformName(string platformName = "")
		{
			// An explicit name passes through unchanged. Platforms not listed return an empty
			// string, which gives the package path "TextAssets/ResourceList/".
			if (string.IsNullOrEmpty (platformName)) {
				if (UnityEngine.Application.isEditor || UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer || UnityEngine.Application.platform == RuntimePlatform.OSXPlayer) {
					platformName = "Editor";
				} else if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer) {
					platformName = "iOS";
				} else if (UnityEngine.Application.platform == RuntimePlatform.tvOS) {
					platformName = "tvOS";
				} else if (UnityEngine.Application.platform == RuntimePlatform.Android) {
					platformName = "Android";
				}
			}

			return platformName;
		}
	}
}
