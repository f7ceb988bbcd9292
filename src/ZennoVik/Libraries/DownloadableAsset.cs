/*
 * Base for downloaded assets, holding the loaded results in one string-keyed dictionary per Unity
 * type. LoadByLoadType picks a concrete subclass from ri.loadType and starts its Load.
 * InitializeExtensionList works out from ri which file extensions the resource uses, so ri must be
 * set first. A single static BooleanDisposable is shared by every instance: Reset installs a new
 * one and CancelAll disposes it. Dispose drops every stored reference and leaves the maps null.
 */
using ZennoVik;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace ZennoVik.Libraries
{
	public abstract class DownloadableAsset : IDisposable
	{
		protected const int RETRY_COUNT = 3;
		protected const int MAXIMUM_PARALLEL_CONNECTION = 3;
		/// <summary>
		/// Works out to 5.0 × 60.0 = 300.0.
		/// </summary>
		protected const float TIMEOUT_THRESHOLD = 5.0f * 60.0f;

		/// <summary>
		/// Because this field is static, all instances and subclasses share it. It stays null until
		/// Reset is first called.
		/// </summary>
		protected static BooleanDisposable _cancellation;

		protected Dictionary<string, UnityEngine.Object> _objectMap = new Dictionary<string, UnityEngine.Object>();
		protected Dictionary<string, Material> _materialMap = new Dictionary<string, Material>();
		protected Dictionary<string, Texture2D> _textureMap = new Dictionary<string, Texture2D>();
		protected Dictionary<string, AudioClip> _audioClipMap = new Dictionary<string, AudioClip>();
		protected Dictionary<string, GameObject> _goSSAnimeMap = new Dictionary<string, GameObject>();
		protected Dictionary<string, GameObject> _goSpriteSheetMetaDataMap = new Dictionary<string, GameObject>();
		protected List<string> _extensionList = new List<string>(); //サポートしているバリエーション
		protected ResourceInformation _ri;

		public ResourceInformation ri
		{
			get
			{
				return _ri;
			}
			set
			{
				if (_ri != value) {

					_ri = value;
				}
			}
		}

		public Dictionary<string, UnityEngine.Object> objectMap
		{
			get
			{
				return _objectMap;
			}
			set
			{
				if (_objectMap != value) {
					_objectMap = value;
				}
			}
		}

		public Dictionary<string, Material> materialMap
		{
			get
			{
				return _materialMap;
			}
			set
			{
				if (_materialMap != value) {
					_materialMap = value;
				}
			}
		}

		public Dictionary<string, Texture2D> textureMap
		{
			get
			{
				return _textureMap;
			}
			set
			{
				if (_textureMap != value) {
					_textureMap = value;
				}
			}
		}

		public Dictionary<string, AudioClip> audioClipMap
		{
			get
			{
				return _audioClipMap;
			}
			set
			{
				if (_audioClipMap != value) {
					_audioClipMap = value;
				}
			}
		}

		//現時点では、StreamingAssetからは読み込めないので、Bundleから取得したものだけなります
		public Dictionary<string, GameObject> goSSAnimeMap
		{
			get
			{
				return _goSSAnimeMap;
			}
			set {
				if (_goSSAnimeMap != value) {
					_goSSAnimeMap = value;
				}
			}
		}

		//現時点では、StreamingAssetからは読み込めないので、Bundleから取得したものだけなります
		public Dictionary<string, GameObject> goSpriteSheetMetaDataMap
		{
			get
			{
				return _goSpriteSheetMetaDataMap;
			}
			set
			{
				if (_goSpriteSheetMetaDataMap != value) {
					_goSpriteSheetMetaDataMap = value;
				}
			}
		}


		protected DownloadableAsset()
		{
		}

		/**
		 * InitializeExtensionList
		 */
		protected void InitializeExtensionList()
		{
			if (_extensionList == null) {
				_extensionList = new List<string>();
			}

			// Entries are appended without clearing the list. A SpriteSheet with hasMask true
			// yields ".png", ".mask.png" and ".prefab", while a RawImage without a mask yields
			// only ".png". Any other resource type adds nothing.
			switch (ri.resourceType) {
			case ResourceInformation.ResourceType.RawImage:
			case ResourceInformation.ResourceType.SpriteSheet:
				_extensionList.Add(".png");
				if (ri.hasMask) {
					_extensionList.Add(".mask.png");
				}
				if (ri.resourceType == ResourceInformation.ResourceType.SpriteSheet) {
					_extensionList.Add(".prefab");
				}
				break;
			case ResourceInformation.ResourceType.AudioItem:
				_extensionList.Add(".mp3");
				break;
			case ResourceInformation.ResourceType.Animation:
				_extensionList.Add(".prefab");
				break;
			}
		}


		public static void LoadByLoadType(
			ResourceInformation ri,
			OnSuccessLoadDelegate onSuccess,
			OnFailureLoadDelegate onFailure = null,
			bool downloadOnly = false,
			bool force = false)
		{
			// Only AssetArchive and AssetBundle are handled. Any other load type returns without
			// calling onSuccess or onFailure, and this method does not keep the instance it
			// creates.
			switch (ri.loadType) {
			case ResourceInformation.LoadType.AssetArchive:
				new AssetArchive(ri).Load (onSuccess, onFailure, downloadOnly, force);
				break;
			case ResourceInformation.LoadType.AssetBundle:
				new AssetBundle(ri).Load (onSuccess, onFailure, downloadOnly, force);
				break;
			}
		}


		public delegate void OnSuccessLoadDelegate(DownloadableAsset da);

		public delegate void OnFailureLoadDelegate(DownloadableAsset da, string errorMessage);

		protected enum DownloadStatus
		{
			// 正常
			Success = 0x01,

			// 失敗
			Failure = 0x02,

			// タイムアウト
			Timeout = 0x03,

			// ファイルが既に存在する
			Exists  = 0x04
		}

		protected delegate void OnDownloadCompleteDelegate(DownloadStatus downloadStatus, string errorMessage);

		public virtual void Dispose()
		{
			if (objectMap != null) {
				// Keys are copied to a list first so the dictionary is not modified while its own
				// Keys collection is being enumerated, and the same pattern repeats for each map
				// below. Only the references are cleared; the Unity objects themselves are not
				// destroyed here.
				var keys = new List<string>(objectMap.Keys);
				foreach (var key in keys) {
					objectMap [key] = null;
				}
				// This goes through the property setter. Afterwards the getter returns null, so
				// later code using objectMap must check for null.
				objectMap = null;
			}

			if (textureMap != null) {
				var keys = new List<string>(textureMap.Keys);
				foreach (var key in keys) {
					textureMap [key] = null;
				}
				textureMap = null;
			}

			if (materialMap != null) {
				var keys = new List<string>(materialMap.Keys);
				foreach (var key in keys) {
					materialMap [key] = null;
				}
				materialMap = null;
			}

			if (audioClipMap != null) {
				var keys = new List<string>(audioClipMap.Keys);
				foreach (var key in keys) {
					audioClipMap [key] = null;
				}
				audioClipMap = null;
			}

			if (goSSAnimeMap != null) {
				var keys = new List<string>(goSSAnimeMap.Keys);
				foreach (var key in keys) {
					goSSAnimeMap [key] = null;
				}
				goSSAnimeMap = null;
			}

			if (goSpriteSheetMetaDataMap != null) {
				var keys = new List<string>(goSpriteSheetMetaDataMap.Keys);
				foreach (var key in keys) {
					goSpriteSheetMetaDataMap [key] = null;
				}
				goSpriteSheetMetaDataMap = null;
			}
		}


		//実行毎に新規に登録したキャンセルを行うインスタンスを作成します
		public static void Reset() {
			// Replaces the shared token without disposing the previous one. Call it before
			// starting a batch of downloads, because after CancelAll the old token stays disposed.
			_cancellation = new BooleanDisposable();
		}

		//登録したキャンセルインスタンスで操作された全ダウンロードを中断させます
		public static void CancelAll() {
			if (_cancellation != null) {
				// Disposing the BooleanDisposable sets its IsDisposed flag. Nothing happens when
				// Reset has never been called.
				_cancellation.Dispose();
			}
		}

		public static IObservable<long> IsReadyCacheAsObservable() {
			// Polls once per frame, lets through the first frame on which Caching.ready is true,
			// emits that single value and completes.
			return Observable.EveryUpdate().Where(_ => Caching.ready).Take(1).AsObservable();
		}
	}
}
