/*
 * Downloads versioned asset bundles into a folder per version under persistent storage and loads
 * their assets into the inherited per-type maps. Load or DownloadAsObservable go through Download,
 * which copies the editor build or fetches the bundle over HTTP. LoadAssetBundleCoroutine then
 * opens the file and loads one asset per extension. Every coroutine runs on the Coroutiner
 * singleton, and two static counters shared by all instances limit parallel HTTP downloads.
 * Animation bundles then load the prefabs their link components name, through further instances of
 * this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using ZennoVik.Settings;
using ZennoVik.Utilities;
using UniRx;
using UnityEngine;

namespace ZennoVik.Libraries
{
  public class AssetBundle : DownloadableAsset
  {
    public const string     EXTENSION                         = ".unity3d";
    public const string     BASE_DIRECTORY_NAME               = "AssetBundles";
    public const string     CACHE_DIRECTORY_NAME              = "Caches";

    // The reference to the count of files being downloaded.
    private static int _downloadingCount = 0;
    // The reference to the count of files that are downloaded.
    private static int _downloadedCount  = 0;

    /// <summary>
    /// Receives each loaded asset together with the extension it was loaded for.
    /// </summary>
    private delegate void   OnLoadAssetDelegate(string extension, UnityEngine.Object asset);

    private Information     _information   = null;
    public Information      information
    {
      get
      {
        return _information;
      }
      set
      {
        if (_information != value)
        {
          _information = value;
        }
      }
    }

    // The reference to the extensions of each.
    public static Dictionary<ResourceInformation.ResourceType, string> EXTENSION_MAP = new Dictionary<ResourceInformation.ResourceType, string>()
    {
      { ResourceInformation.ResourceType.SpriteSheet, ".png" },
      { ResourceInformation.ResourceType.RawImage,    ".png" },
      { ResourceInformation.ResourceType.AudioItem,   ".mp3" },
      { ResourceInformation.ResourceType.Animation,   ".prefab" },
    };

    /// <summary>
    /// ri must be set before InitializeInformation, which reads its name, type and version; a type
    /// missing from EXTENSION_MAP makes that dictionary lookup throw KeyNotFoundException.
    /// </summary>
    public AssetBundle(ResourceInformation ri)
    {
      this.ri = ri;

      InitializeExtensionList();
      InitializeInformation();
    }

    public class Information
    {
      /// <summary>
      /// Serialize writes these as integers, so the explicit values are part of the stored text and
      /// should stay fixed.
      /// </summary>
      public enum PlatformType
      {
        Auto    = 0,
        Editor  = 1,
        iOS     = 2,
        tvOS    = 4,
        Android = 3,
      }

      public PlatformType                 platformType = PlatformType.Auto;
      public ResourceInformation.ResourceType resourceType;
      public string                       resourceName = string.Empty;
      public int                          version      = -1;

      public string key
      {
        get
        {
          return GenerateKey(resourceType, resourceName.Replace("/", "@"), version);
        }
      }

      public ResourceInformation GetResourceInformation()
      {
        ResourceInformation ri        = ResourceInformationList.instance.Find(resourceType, Path.GetFileNameWithoutExtension(resourceName).Replace("@", "/"));
                            ri.loadType = ResourceInformation.LoadType.AssetBundle;

        return ri;
      }

      public AssetBundle GetAssetBundle()
      {
        return new AssetBundle(GetResourceInformation());
      }

      public bool IsLatestVersion()
      {
        // ビルドされている最大版のバージョン番号を取得.
        int latestVersion = 0;
        // Looks only at build output in the editor asset folder, scanning down from the project's
        // bundle version to 1. With setting 5 and built files for 3 and 1, latest is 3, so only
        // version 3 counts as current; with no file at all, latest stays 0.
        for (int v = ProjectSetting.instance.assetBundleVersion; v > 0; v--)
        {
          if (File.Exists(GetAssetBundleFilePathInEditor(v)))
          {
            latestVersion = v;
            break;
          }
        }

        return latestVersion == version ? true : false;
      }

      public bool IsMainAsset()
      {
        switch (resourceType)
        {
          case ResourceInformation.ResourceType.SpriteSheet:
          case ResourceInformation.ResourceType.RawImage:
            // Images named with a ".mask" or ".mask.png" ending are secondary: "hero.mask.png"
            // gives false, "hero.png" gives true.
            return Regex.IsMatch(resourceName, @"\.mask(\.png)?$") ? false : true;

          case ResourceInformation.ResourceType.AudioItem:
            return true;

          default:
            return false;
        }
      }

      public bool ExistsResourceInformation()
      {
        return ResourceInformationList.instance.Exists(resourceType, resourceName.Replace("/", "@"));
      }

      public string Serialize()
      {
        return "{0}\t{1:D6}\t{2}\t{3}".Sprintf((int)platformType, version, (int)resourceType, resourceName.Replace("/", "@"));
      }

      public void Deserialize(string value)
      {
        // Expects the four fields Serialize writes; fewer fields make the indexing below throw
        // IndexOutOfRangeException.
        string[] elements = value.Split(new[] { "\t" }, StringSplitOptions.None);

        platformType = elements[0].ToEnum<PlatformType>();

        int v = -1;
        int.TryParse(elements[1], out v);
        version  = v;

        resourceType = elements[2].ToEnum<ResourceInformation.ResourceType>();
        resourceName = elements[3];
      }

      public static Information CreateInstance(string serializedString)
      {
        var instance = new Information();
        instance.Deserialize(serializedString);

        return instance;
      }

      public void RemoveDownloadFile(int assetBundleVersion = -1)
      {
        // -1 stands for this entry's own version; a missing file is skipped.
        if (assetBundleVersion == -1) assetBundleVersion = version;
        if (File.Exists(GetDownloadFilePath(assetBundleVersion))) File.Delete(GetDownloadFilePath(assetBundleVersion));
      }

      public void RemoveOldDownloadFile(int currentVersion)
      {
        // Deletes this resource's file from every older version folder: with 4 it tries 3, 2 and
        // 1. Version 0 is never touched.
        for (int v = currentVersion - 1; v > 0; v--)
        {
          RemoveDownloadFile(v);
        }
      }

      public string GetDownloadFilePath(int assetBundleVersion = -1)
      {
        if (assetBundleVersion == -1) assetBundleVersion = version;
        return "{0}/{1}@{2}{3}".Sprintf(GetDownloadDirectoryPath(assetBundleVersion), ResourceInformation.DIRECTORY_NAME_MAP[resourceType], resourceName.Replace("/", "@"), EXTENSION);
      }

      public string GetOriginalFilePathInEditor()
      {
        return "{0}/{1}".Sprintf(ZennoVik.Utilities.IO.Path.CombineAll(ZennoVik.Utilities.Application.dataPath, "SupportingAssets", ResourceInformation.DIRECTORY_NAME_MAP[resourceType]), resourceName);
      }

      public string GetAssetBundleFilePathInEditor(int assetBundleVersion = -1)
      {
        if (assetBundleVersion == -1) assetBundleVersion = version;
        // Same file name as the download path, but inside the editor build folder for that
        // version.
        return "{0}/{1}@{2}{3}".Sprintf(GetAssetBundleDirectoryPathInEditor(assetBundleVersion), ResourceInformation.DIRECTORY_NAME_MAP[resourceType], resourceName.Replace("/", "@"), EXTENSION);
      }

      private static string GenerateKey(ResourceInformation.ResourceType resourceType, string resourceName, int version)
      {
        return "{0}\t{1}\t{2}".Sprintf((int)resourceType, resourceName.Replace("/", "@"), version);
      }
    }

    private void InitializeInformation()
    {
      var information = new Information();
        information.platformType = DeterminatePlatformType();
        information.resourceType = ri.resourceType;
        // The bundle's resource name is ri.name plus the type's extension, so an AudioItem named
        // "bgm/title" becomes "bgm/title.mp3".
        information.resourceName = "{0}{1}".Sprintf(ri.name, EXTENSION_MAP[ri.resourceType]);
        information.version      = ri.version;
      this.information = information;
    }

    public void Load(OnSuccessLoadDelegate onSuccess, OnFailureLoadDelegate onFailure = null, bool downloadOnly = false, bool force = false)
    {
      // Returns at once, and the callbacks fire later from the coroutine; downloadOnly stops once
      // the file is on disk.
      SingletonMonoBehaviour<Coroutiner>.instance.StartCoroutine(LoadCoroutine(onSuccess, onFailure, downloadOnly, force));
    }

    public IObservable<DownloadableAsset> DownloadAsObservable()
    {
      // Seeded with null so the subject has a starting value, which the Where below drops. A
      // BehaviorSubject replays its latest value, so a subscriber arriving after the download
      // still receives this instance.
      var publisher = new BehaviorSubject<DownloadableAsset>(null);

      if (!ExistsDownloadFile())
      {
        // The download starts now, not on subscription; Success and Exists emit this instance,
        // while failure and timeout end the stream with an error.
        SingletonMonoBehaviour<Coroutiner>.instance.StartCoroutine(Download((status, message) =>
        {switch(status){case DownloadStatus.Success:publisher.OnNext(this);break;case DownloadStatus.Exists:publisher.OnNext(this);break;case DownloadStatus.Failure:publisher.OnError(new Exception(message));break;case DownloadStatus.Timeout:publisher.OnError(new TimeoutException());break;}}
        ));
      }
      else
      {
        publisher.OnNext(this);
      }

      return publisher.Where(x => null != x).AsObservable();
    }

    private IEnumerator LoadCoroutine(OnSuccessLoadDelegate onSuccess, OnFailureLoadDelegate onFailure, bool downloadOnly, bool force)
    {
      // === Debug ====================================================
      if (true == SettingAbstract<BuildSetting>.instance.linkAssetBundleResource)
      {
        // With linked resources turned on, nothing is downloaded or loaded, and success is
        // reported at once.
        if (null != onSuccess) onSuccess(this);
        yield break;
      }
      // === Debug ====================================================

      if (!ExistsDownloadFile())
      {
        yield return SingletonMonoBehaviour<Coroutiner>.instance.StartCoroutine(Download((downloadStatus, errorMessage) =>
        {switch(downloadStatus){case DownloadStatus.Success:if (downloadOnly && null != onSuccess) onSuccess(this);break;case DownloadStatus.Failure:if (null != onFailure) onFailure(this, errorMessage);break;case DownloadStatus.Timeout:if (null != onFailure) onFailure(this, "Operation timed out.");break;case DownloadStatus.Exists:if (downloadOnly && null != onSuccess) onSuccess(this);break;}}
        ));
        // Continues to the bundle load only when the file now exists, so a failed download never
        // reaches it and onSuccess is not called for it.
        if (downloadOnly || !ExistsDownloadFile()) yield break;
      }
      else
      {
        if (downloadOnly)
        {
          if (null != onSuccess) onSuccess(this);
          yield break;
        }
      }

      // Runs only when the download file is present.
      yield return SingletonMonoBehaviour<Coroutiner>.instance.StartCoroutine(LoadAssetBundleCoroutine(null, null));

      // Runs after LoadAssetBundleCoroutine has finished, so the asset maps are already filled.
      if (null != onSuccess) onSuccess(this);
    }

    /// <summary>
    /// Download.
    /// </summary>
    private IEnumerator Download(OnDownloadCompleteDelegate onDownloadComplete)
    {
      // ri.version equals information.version, which InitializeInformation copied from it, so this
      // is the folder that GetDownloadFilePath points into.
      if (!Directory.Exists(GetDownloadDirectoryPath(ri.version)))
      {
        Directory.CreateDirectory(GetDownloadDirectoryPath(ri.version));
      }

      if (ExistsDownloadFile())
      {
        onDownloadComplete(DownloadStatus.Exists, null);
        yield break;
      }

      if (!HTTP.isConnected)
      {
        onDownloadComplete(DownloadStatus.Failure, "No internet connection.");
        yield break;
      }

      if (UnityEngine.Application.isEditor)
      {
        _downloadingCount++;
        // The built file is copied synchronously, and both counters rise together so the throttle
        // stays balanced.
        File.Copy(information.GetAssetBundleFilePathInEditor(), information.GetDownloadFilePath(), true);
        _downloadedCount++;

        onDownloadComplete(DownloadStatus.Success, null);
      }
      else
      {
        // The counters' difference is the number of HTTP downloads in flight across all instances.
        // The check and the increment have no yield between them, so at most four run at once:
        // with 4 started and 0 finished the difference is 4, and the coroutine waits a frame at a
        // time.
        while (_downloadingCount - _downloadedCount > 3)
        {
          yield return null;
        }
        _downloadingCount++;

        string filePath = information.GetDownloadFilePath();
        Debug.Log("Download AssetBundle Start  : {0}", filePath);

        // The bytes are written to the download path before the success handler runs, so the file
        // exists when callers resume.
        yield return ObservableHTTP.GetAndGetBytes(GetAssetBundleFileURL(), null, null, true, 300)
          .Do(data => File.WriteAllBytes(filePath, data))
          .StartAsCoroutine(
            data =>
            {
              _downloadedCount++;
              // Older version folders lose this resource's file only after the new file has been
              // written.
              information.RemoveOldDownloadFile(ri.version);

              Debug.Log("Download AssetBundle Finish : {0}", filePath);

              onDownloadComplete(DownloadStatus.Success, null);
            },
            e =>
            {
              // The downloaded count is raised on failure too, so the throttle slot is released.
              _downloadedCount++;
              Debug.Log("Download AssetBundle Failure: {0}", filePath);

              onDownloadComplete((e is TimeoutException) ? DownloadStatus.Timeout : DownloadStatus.Failure, e.Message);
            },
            new UniRx.CancellationToken(_cancellation));
      }
    }

    /// <summary>
    /// Load AssetBundle.
    /// </summary>
    private IEnumerator LoadAssetBundleCoroutine(OnLoadAssetDelegate callback = null, IObserver<Unit> observer = null)
    {
      // callback may be null, and += then leaves just the type's handler; a callback from the
      // caller runs before it. The handler stores each asset in the inherited map for its type,
      // keyed by extension.
      switch (ri.resourceType)
      {
        case ResourceInformation.ResourceType.SpriteSheet:
        case ResourceInformation.ResourceType.RawImage:
          callback += (string extension, UnityEngine.Object asset) =>
          {
            if (ri.resourceType == ResourceInformation.ResourceType.SpriteSheet)
            {
              if (".prefab" == extension)
              {
                // Sprite sheets carry a metadata prefab next to their textures, and it goes to its
                // own map.
                goSpriteSheetMetaDataMap[extension] = asset as GameObject;
              }
              else
              {
                textureMap[extension] = asset as Texture2D;
              }
            }
            else
            {
              textureMap[extension] = asset as Texture2D;
            }
          };
          break;

        case ResourceInformation.ResourceType.AudioItem:
          callback += (string extension, UnityEngine.Object asset) =>
          {
            audioClipMap[extension] = asset as AudioClip;
          };
          break;

        case ResourceInformation.ResourceType.Animation:
          callback += (string extension, UnityEngine.Object asset) =>
          {
            goSSAnimeMap[extension] = asset as GameObject;
          };
          break;
      }

      string assetBundleFilePath = information.GetDownloadFilePath();

      var www = new WWW("file://" + assetBundleFilePath);
      yield return www;

      // Loads one asset per extension in _extensionList, one after another; the observer receives
      // one OnNext per extension and a single OnCompleted at the end.
      foreach (var e in _extensionList)
      {
        // === Debug ====================================================
        if (true == SettingAbstract<BuildSetting>.instance.linkAssetBundleResource)
        {
          // Loads the resource directly instead of from the bundle.
          var asset = ri.LoadResource();
          {
            string extension = e;
            if (null != callback) callback(extension, asset);
            if (null != observer) observer.OnNext(Unit.Default);
          }

          continue;
        }
        // === Debug ====================================================

        {
          string extension = e;
          {
            yield return LoadAssetAsObservable(www.assetBundle, extension)
              .Do(x => callback(extension, x))
              .StartAsCoroutine();

            if (null != observer) observer.OnNext(Unit.Default);
          }
        }
      }

      // Unload(false) frees the bundle's data but keeps the assets already loaded, which the maps
      // still hold.
      if (null != www.assetBundle) www.assetBundle.Unload(false);
      www.Dispose();

      if (ri.resourceType == ResourceInformation.ResourceType.Animation)
      {
        // Runs after the bundle is released and uses the prefab stored under the Animation
        // extension to resolve its links.
        yield return LoadSubAsset_Anime(goSSAnimeMap[EXTENSION_MAP[ResourceInformation.ResourceType.Animation]]);
      }

      if (null != observer) observer.OnCompleted();
    }

    private IObservable<UnityEngine.Object> LoadAssetAsObservable(AssetBundleCreateRequest abcr, string extension)
    {
      return Observable.FromCoroutine<UnityEngine.Object>((observer) => LoadAssetCoroutine(observer, abcr, extension)).AsObservable();
    }

    private IObservable<UnityEngine.Object> LoadAssetAsObservable(UnityEngine.AssetBundle ab, string extension)
    {
      return Observable.FromCoroutine<UnityEngine.Object>((observer) => LoadAssetCoroutine(observer, ab, extension)).AsObservable();
    }

    private IEnumerator LoadAssetCoroutine(IObserver<UnityEngine.Object> observer, AssetBundleCreateRequest abcr, string extension)
    {
      yield return SingletonMonoBehaviour<Coroutiner>.instance.StartCoroutine(LoadAssetCoroutine(observer, abcr.assetBundle, extension));
    }

    private IEnumerator LoadAssetCoroutine(IObserver<UnityEngine.Object> observer, UnityEngine.AssetBundle ab, string extension)
    {
      // A bundle that failed to open ends the stream with an error instead of a value.
      if (null == ab)
      {
        Debug.LogError("Failure to load AssetBundle. [ Name: {0} ]", ri.baseName);
        observer.OnError(new Exception("Failure to load AssetBundle. [ Name: {0} ]".Sprintf(ri.baseName)));
        yield break;
      }

      // Load Asset
      AssetBundleRequest abr = ab.LoadAssetAsync(ri.CreateAssetName(extension));

      // Wait something time.
      yield return new WaitWhile(() => !abr.isDone);

      // Emits one value and then completes, so each observable built on this coroutine yields a
      // single asset.
      observer.OnNext(abr.asset);
      observer.OnCompleted();
    }

    private IEnumerator LoadSubAsset_Anime(GameObject goSSAnime)
    {
      // If it is split, add prefix.
      string namePrefix  = string.Empty;
      // The prefix is ri.name without its last segment: "chara/hero/idle" gives "chara/hero", and
      // a single-segment name gives an empty prefix.
      var    splitNameList = ri.name.Split(new[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
      for (int i = 0; i < splitNameList.Length - 1; i++)
      {
        namePrefix = "{0}{1}{2}".Sprintf(namePrefix, string.IsNullOrEmpty(namePrefix) ? string.Empty : "/", splitNameList[i]);
      }

      // Get components that attach to prefab.
      var componentLinkPrefabList = new List<Script_SpriteStudio_LinkPrefab>(goSSAnime.GetComponentsInChildren<Script_SpriteStudio_LinkPrefab>());
      if (componentLinkPrefabList.Count == 0)
      {
        yield break;
      }

      var loadObservableList     = new List<IObservable<Unit>>();
      var loadedLinkPrefabList   = new Dictionary<string, GameObject>();
      var assetNameMap           = new Dictionary<Script_SpriteStudio_LinkPrefab, string>();
      componentLinkPrefabList.ForEach(componentLinkPrefab =>
      {
        // The target name is the prefix plus the game object's name up to its first colon:
        // "effect:01" under "chara/hero" becomes "chara/hero/effect".
        var name        = "{0}/{1}".Sprintf(namePrefix, componentLinkPrefab.gameObject.name.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0]);
        {
          // Every component is mapped to its name, but only the first component with a given name
          // creates a load; the others reuse its result after the Zip.
          bool isAssigned = assetNameMap.ContainsValue(name);
          assetNameMap[componentLinkPrefab] = name;
          if (isAssigned) return;

          var observable = Observable.FromCoroutine<Unit>((observer) =>
          {
            // The found entry goes through the same download and load path, so an Animation entry
            // resolves its own links the same way.
            var ab = new AssetBundle(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.Animation, name));
            Coroutine download = null;
            if (!ab.ExistsDownloadFile())
            {
              // A failed or timed-out download ends this observable with an error that carries the
              // name.
              download = SingletonMonoBehaviour<Coroutiner>.instance.StartCoroutine(ab.Download((downloadStatus, errMessage) =>
              {switch(downloadStatus){case DownloadStatus.Success:case DownloadStatus.Exists:break;case DownloadStatus.Failure:case DownloadStatus.Timeout:default:observer.OnError(new Exception("Failed LoadSubAsset_Anime : " + name + " : " + errMessage));break;}}
              ));
            }

            // The load waits for the download above to finish before reading the file.
            return ab.WaitAndLoadAssetBundleCoroutine(download, (extension, asset) =>
              {
                loadedLinkPrefabList[assetNameMap[componentLinkPrefab]] = asset as GameObject;
              }, observer);
          });
          loadObservableList.Add(observable);
        }
      });

      // Waits for every link load together before any component is assigned.
      yield return loadObservableList.Zip().StartAsCoroutine();

      componentLinkPrefabList.ForEach(componentLinkPrefab =>
      {
        // Components that share a name receive the same loaded prefab.
        componentLinkPrefab.LinkPrefab = loadedLinkPrefabList[assetNameMap[componentLinkPrefab]];
      });
    }

    private IEnumerator WaitAndLoadAssetBundleCoroutine(Coroutine download, OnLoadAssetDelegate callback, IObserver<Unit> observer)
    {
      // A null download means the file was already present; otherwise the load starts only after
      // the download coroutine ends.
      if (null != download) yield return download;
      yield return SingletonMonoBehaviour<Coroutiner>.instance.StartCoroutine(LoadAssetBundleCoroutine(callback, observer));
    }

    /// <summary>
    /// Delete the cache.
    /// </summary>
    public static void CleanCache()
    {
      // GetDownloadDirectoryPath(0) ends in AssetBundles/000000, and its parent is the
      // AssetBundles folder, so the downloads of every version are deleted.
      if (Directory.Exists(Path.GetDirectoryName(GetDownloadDirectoryPath(0))))
      {
        ZennoVik.Utilities.IO.Directory.DeleteRecursive(Path.GetDirectoryName(GetDownloadDirectoryPath(0)));
      }
    }

    public static void Reset()
    {
      // Zeroes the throttle counters that all instances share, then resets the base class state.
      _downloadedCount  = 0;
      _downloadingCount = 0;
      DownloadableAsset.Reset();
    }

    private string GetAssetBundleFileURL()
    {
      string fileURL = ri.CreateAssetBundleURL();

      // Android does not require this process.
      if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer || UnityEngine.Application.platform == RuntimePlatform.tvOS)
      {
        // Replace "@" to "%40", because unable to use "@" in url.
        fileURL = fileURL.Replace("@", "%40");
      }

      return fileURL;
    }

    private static string GetDownloadDirectoryPath(int assetBundleVersion)
    {
      // Version folders are padded to six digits, so 12 becomes "000012", under AssetBundles in
      // persistent data.
      return ZennoVik.Utilities.IO.Path.CombineAll(ZennoVik.Utilities.Application.persistentDataPath, BASE_DIRECTORY_NAME, "{0:D6}".Sprintf(assetBundleVersion));
    }

    private static string GetAssetBundleDirectoryPathInEditor(int assetBundleVersion)
    {
      // Always uses the Editor build folder, whatever the target platform.
      string platformName = "Editor";
      return ZennoVik.Utilities.IO.Path.CombineAll(ZennoVik.Utilities.Application.dataPath, "SupportingAssets", BASE_DIRECTORY_NAME, "{0:D6}".Sprintf(assetBundleVersion), platformName);
    }

    private bool ExistsDownloadFile()
    {
      return File.Exists(information.GetDownloadFilePath());
    }

    private static Information.PlatformType DeterminatePlatformType()
    {
      // Any platform not listed below, the editor and standalone players among them, maps to
      // Editor; Auto is never returned.
      var type = Information.PlatformType.Editor;

      switch (UnityEngine.Application.platform)
      {
        case RuntimePlatform.IPhonePlayer: type = Information.PlatformType.iOS;     break;
        case RuntimePlatform.tvOS        : type = Information.PlatformType.tvOS;    break;
        case RuntimePlatform.Android     : type = Information.PlatformType.Android; break;
      }

      return type;
    }
  }
}
