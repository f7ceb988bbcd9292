using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UniRx;
using ZennoVik.Assemblies.Components;
using Image = ZennoVik.Assemblies.Core.Image;
using Anime = ZennoVik.Assemblies.Core.Anime;
using ZennoVik.Assemblies;
using ZennoVik.Settings;
using Component = UnityEngine.Component;

namespace ZennoVik.Libraries {
	/// <summary>
	/// リソース管理`ロード'ライブラリ.
	/// </summary>
	public class ResourceLoader : SingletonMonoBehaviour<ResourceLoader> {
		/// <summary>
		/// Number of seconds after a prepare start before OnPrepareFailureAsObservable reports the
		/// resource as not ready.
		/// </summary>
		private const int PREPARE_FAILURE_THRESHOLD = 5;
		
		private GameObject _containerSpriteSheet = null;
		public GameObject containerSpriteSheet { get {
			if(null == _containerSpriteSheet) {
				_containerSpriteSheet = new GameObject("SpriteSheets");
				_containerSpriteSheet.transform.SetParent(transform);
			}
			return _containerSpriteSheet;
		}}
		
		private GameObject _containerRawImage = null;
		public GameObject containerRawImage { get {
			if(null == _containerRawImage) {
				_containerRawImage = new GameObject("RawImages");
				_containerRawImage.transform.SetParent(transform);
			}
			return _containerRawImage;
		}}
		
		private GameObject _containerParticle = null;
		public GameObject containerParticle { get {
			if(null == _containerParticle) {
				_containerParticle = new GameObject("Particles");
				_containerParticle.transform.SetParent(transform);
			}
			return _containerParticle;
		}}
		
		private GameObject _containerAnime = null;
		public GameObject containerAnime { get {
			if(null == _containerAnime) {
				_containerAnime = new GameObject("Animes");
				_containerAnime.transform.SetParent(transform);
			}
			return _containerAnime;
		}}
		
		private GameObject _containerAudioSource = null;
		public GameObject containerAudioSource { get {
			if(null == _containerAudioSource) {
				_containerAudioSource = new GameObject("AudioSources");
				_containerAudioSource.transform.SetParent(transform);
			}
			return _containerAudioSource;
		}}
		
		private GameObject _containerAudioItem = null;
		public GameObject containerAudioItem { get {
			if(null == _containerAudioItem) {
				_containerAudioItem = new GameObject("AudioItems");
				_containerAudioItem.transform.SetParent(transform);
			}
			return _containerAudioItem;
		}}
		
		private UnityEngine.Audio.AudioMixerGroup _audioMixerGroup = null;
		public UnityEngine.Audio.AudioMixerGroup audioMixerGroup { get {
			if(null == _audioMixerGroup) {
				_audioMixerGroup = Resources.Load("AudioMixers/Default", typeof(UnityEngine.Audio.AudioMixerGroup)) as UnityEngine.Audio.AudioMixerGroup;
			}
			return _audioMixerGroup;
		}}
		
		private Dictionary<string, bool> readyStatusMapForSpriteSheet = new Dictionary<string, bool>();
		private Dictionary<string, bool> readyStatusMapForRawImage = new Dictionary<string, bool>();
		private Dictionary<string, bool> readyStatusMapForAudioItem = new Dictionary<string, bool>();
		private Dictionary<string, bool> readyStatusMapForParticle = new Dictionary<string, bool>();
		private Dictionary<string, bool> readyStatusMapForAnime = new Dictionary<string, bool>();
		
		private Dictionary<ResourceInformation, bool> removeProtectionMap = new Dictionary<ResourceInformation, bool>();
		
		private Dictionary<string, GameObject> spriteSheetMap = new Dictionary<string, GameObject>();
		private Dictionary<string, GameObject> rawImageMap = new Dictionary<string, GameObject>();
		private Dictionary<string, AudioSource> audioSourceMap = new Dictionary<string, AudioSource>();
		private Dictionary<string, GameObject> particleMap = new Dictionary<string, GameObject>();
		private Dictionary<string, GameObject> animeMap = new Dictionary<string, GameObject>();
		private Dictionary<string, GameObject> audioItemMap = new Dictionary<string, GameObject>();

		private Dictionary<string, AudioItem> playingAudioItemMap = new Dictionary<string, AudioItem>();
		
		private Dictionary<ResourceInformation, int> referenceCounterMap = new Dictionary<ResourceInformation, int>();
		
		private Dictionary<string, bool> hasPreparePlay = new Dictionary<string, bool>(){
			{"BGM", false},
			{"SE", false},
			{"Voice", false}
		};
		
		private Dictionary<ResourceInformation, UniRx.Subject<ResourceInformation>> _onPrepareStartMap = new Dictionary<ResourceInformation, UniRx.Subject<ResourceInformation>>();
		
		private Dictionary<ResourceInformation, UniRx.Subject<ResourceInformation>> _onPrepareFinishMap = new Dictionary<ResourceInformation, UniRx.Subject<ResourceInformation>>();

		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		// delegates

		private delegate void OnReserveGameObjectInstanceDelegate(ResourceInformation resourceInformation, GameObject go);

		private delegate GameObject InstantiateSpriteSheetPrefabDelegate(ResourceInformation ri, Texture2D textureNormal, Texture2D textureMasked, GameObject goMetaData);

		private delegate GameObject InstantiateRawImagePrefabDelegate(ResourceInformation ri, Texture2D textureNormal, Texture2D textureMasked);

		private delegate GameObject InstantiateAnimePrefabDelegate(ResourceInformation ri, GameObject ssPartsRoot);

		private delegate GameObject InstantiateAudioItemPrefabDelegate(ResourceInformation ri, AudioClip audioClip);
		
		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		
		/// <summary>
		/// Raises the Prepare start as observable event.
		/// </summary>
		/// <param name="resourceType">Resource type.</param>
		/// <param name="resourceName">Resource name.</param>
		public System.IObservable<ResourceInformation> OnPrepareStartAsObservable(ResourceInformation.ResourceType resourceType, string resourceName) {
			return OnPrepareStartAsObservable(ResourceInformationList.instance.Find(resourceType, resourceName));
		}
		
		/// <summary>
		/// Raises the Prepare start as observable event.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public System.IObservable<ResourceInformation> OnPrepareStartAsObservable(ResourceInformation ri) {
			return GetOnPrepareStart(ri).AsObservable();
		}
		
		/// <summary>
		/// Raises the Prepare finish as observable event.
		/// </summary>
		/// <param name="resourceType">Resource type.</param>
		/// <param name="resourceName">Resource name.</param>
		public System.IObservable<ResourceInformation> OnPrepareFinishAsObservable(ResourceInformation.ResourceType resourceType, string resourceName) {
			return OnPrepareFinishAsObservable(ResourceInformationList.instance.Find(resourceType, resourceName));
		}
		
		/// <summary>
		/// Raises the Prepare finish as observable event.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public System.IObservable<ResourceInformation> OnPrepareFinishAsObservable(ResourceInformation ri) {
			return GetOnPrepareFinish(ri).AsObservable();
		}
		
		/// <summary>
		/// Raises the Prepare succeed as observable event.
		/// </summary>
		/// <param name="resourceType">Resource type.</param>
		/// <param name="resourceName">Resource name.</param>
		public System.IObservable<ResourceInformation> OnPrepareSucceedAsObservable(ResourceInformation.ResourceType resourceType, string resourceName) {
			return OnPrepareSucceedAsObservable(ResourceInformationList.instance.Find(resourceType, resourceName));
		}
		
		/// <summary>
		/// Raises the Prepare succeed as observable event.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public System.IObservable<ResourceInformation> OnPrepareSucceedAsObservable(ResourceInformation ri) {
			return GetOnPrepareFinish(ri).AsObservable();
		}
		
		/// <summary>
		/// Raises the Prepare failure as observable event.
		/// </summary>
		/// <param name="resourceType">Resource type.</param>
		/// <param name="resourceName">Resource name.</param>
		public System.IObservable<ResourceInformation> OnPrepareFailureAsObservable(ResourceInformation.ResourceType resourceType, string resourceName) {
			return OnPrepareFailureAsObservable(ResourceInformationList.instance.Find(resourceType, resourceName));
		}
		
		/// <summary>
		/// Raises the prepare failure as observable event.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public System.IObservable<ResourceInformation> OnPrepareFailureAsObservable(ResourceInformation ri) {
			// Emits only when loading is slow or fails: Amb follows whichever stream emits first,
			// either the start event delayed by PREPARE_FAILURE_THRESHOLD seconds or the finish
			// event. The Where filter then drops the value if the resource is already marked
			// ready. For example, if start fires at 0 s and finish has not fired by 5 s, the
			// delayed start wins and is passed on as a failure.
			return GetOnPrepareStart(ri).Delay(System.TimeSpan.FromSeconds(PREPARE_FAILURE_THRESHOLD)).Amb(GetOnPrepareFinish(ri)).Where(_ => HasResourcePrepared(_) == false).AsObservable();
		}
		
		/// <summary>
		/// Determines if has OnPrepareStart observable for the specified ri.
		/// </summary>
		/// <returns><c>true</c> if this instance has on prepare start observable the specified ri; otherwise, <c>false</c>.</returns>
		/// <param name="ri">Ri.</param>
		private bool HasOnPrepareStartObservable(ResourceInformation ri) {
			if(null == _onPrepareStartMap) {
				_onPrepareStartMap = new Dictionary<ResourceInformation, UniRx.Subject<ResourceInformation>>();
			}
			
			return _onPrepareStartMap.ContainsKey(ri);
		}
		
		/// <summary>
		/// Gets the OnPrepareStart observable for the specified ri.
		/// </summary>
		/// <returns>The onprepare start.</returns>
		/// <param name="ri">Ri.</param>
		private UniRx.Subject<ResourceInformation>GetOnPrepareStart(ResourceInformation ri) {
			if(false == HasOnPrepareStartObservable(ri)) {
				_onPrepareStartMap[ri] = new UniRx.Subject<ResourceInformation>();
			}
			return _onPrepareStartMap[ri];
		}
		
		/// <summary>
		/// Determines if has OnPrepareFinish observable for the specified ri.
		/// </summary>
		/// <returns><c>true</c> if this instance has on prepare finish observable the specified ri; otherwise, <c>false</c>.</returns>
		/// <param name="ri">Ri.</param>
		private bool HasOnPrepareFinishObservable(ResourceInformation ri) {
			if(null == _onPrepareFinishMap) {
				_onPrepareFinishMap = new Dictionary<ResourceInformation, UniRx.Subject<ResourceInformation>>();
			}
			
			return _onPrepareFinishMap.ContainsKey(ri);
		}
		
		/// <summary>
		/// Gets the OnPrepareFinish observable for the specified ri.
		/// </summary>
		/// <returns>The onprepare finish.</returns>
		/// <param name="ri">Ri.</param>
		private UniRx.Subject<ResourceInformation> GetOnPrepareFinish(ResourceInformation ri) {
			if(false == HasOnPrepareFinishObservable(ri)) {
				_onPrepareFinishMap[ri] = new UniRx.Subject<ResourceInformation>();
			}
			return _onPrepareFinishMap[ri];
		}

		/// <summary>
		/// Completes the OnPrepareStart and OnPrepareFinish subjects of the specified ri, which ends
		/// current subscribers, and drops them from their maps, so a later prepare of the same
		/// resource raises its events on new subjects.
		/// </summary>
		/// <param name="ri">Ri.</param>
		private void CompleteOnPrepareObservables(ResourceInformation ri) {
			GetOnPrepareStart(ri).OnCompleted();
			GetOnPrepareFinish(ri).OnCompleted();
			_onPrepareStartMap.Remove(ri);
			_onPrepareFinishMap.Remove(ri);
		}

		/// <summary>
		/// Determines if has resource prepared the specified ri.
		/// </summary>
		/// <returns><c>true</c> if this instance has resource prepared the specified ri; otherwise, <c>false</c>.</returns>
		/// <param name="ri">Ri.</param>
		private bool HasResourcePrepared(ResourceInformation ri) {
			// Particle is not listed, so a particle is never reported as prepared here.
			// PrepareParticle also never raises the start or finish events.
			bool f = false;
			switch(ri.resourceType) {
			case ResourceInformation.ResourceType.SpriteSheet:
				f = (null != readyStatusMapForSpriteSheet && readyStatusMapForSpriteSheet.ContainsKey(ri.key) && readyStatusMapForSpriteSheet[ri.key]);
				break;
			case ResourceInformation.ResourceType.RawImage:
				f = (null != readyStatusMapForRawImage && readyStatusMapForRawImage.ContainsKey(ri.key) && readyStatusMapForRawImage[ri.key]);
				break;
			case ResourceInformation.ResourceType.AudioItem:
				f = (null != readyStatusMapForAudioItem && readyStatusMapForAudioItem.ContainsKey(ri.key) && readyStatusMapForAudioItem[ri.key]);
				break;
			case ResourceInformation.ResourceType.Animation:
				f = (null != readyStatusMapForAnime && readyStatusMapForAnime.ContainsKey(ri.key) && readyStatusMapForAnime[ri.key]);
				break;
			}
			return f;
		}

		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		
		
		/// <summary>
		/// Load the specified image through ZennoVik.Assemblies.Components.SpriteSheet with Name.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="imageName">Image name.</param>
		/// <param name="spriteSheetName">Sprite sheet name.</param>
		public void LoadImage(string name, string imageName, string spriteSheetName) {
			LoadImageFromSpriteSheet(name, imageName, spriteSheetName);
		}
		
		/// <summary>
		/// Load the specified image through ZennoVik.Assemblies.Components.SpriteSheet with GameObject.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="imageName">Image name.</param>
		/// <param name="spriteSheetName">Sprite sheet name.</param>
		public void LoadImage(GameObject gameObject, string imageName, string spriteSheetName) {
			LoadImageFromSpriteSheet(gameObject, imageName, spriteSheetName);
		}
		
		/// <summary>
		/// Load the specified image through ZennoVik.Assemblies.Components.SpriteSheet with ZennoVik.Assemblies.Core.Image.
		/// </summary>
		/// <param name="image">Image.</param>
		/// <param name="imageName">Image name.</param>
		/// <param name="spriteSheetName">Sprite sheet name.</param>
		public void LoadImage(Image image, string imageName, string spriteSheetName) {
			LoadImageFromSpriteSheet(image, imageName, spriteSheetName);
		}
		
		/// <summary>
		/// Load the specified image through ZennoVik.Assemblies.Components.SpriteSheet with ResourceInformation and Name.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="imageName">Image name.</param>
		/// <param name="ri">Ri.</param>
		public void LoadImage(string name, string imageName, ResourceInformation ri) {
			LoadImageFromSpriteSheet(name, imageName, ri);
		}
		
		/// <summary>
		/// Load the specified image through ZennoVik.Assemblies.Components.SpriteSheet with ResourceInformation and GameObject.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="imageName">Image name.</param>
		/// <param name="ri">Ri.</param>
		public void LoadImage(GameObject gameObject, string imageName, ResourceInformation ri) {
			LoadImageFromSpriteSheet(gameObject, imageName, ri);
		}
		
		/// <summary>
		/// Load the specified image through ZennoVik.Assemblies.Components.SpriteSheet with ResourceInformation and ZennoVik.Assemblies.Core.Image.
		/// </summary>
		/// <param name="image">Image.</param>
		/// <param name="imageName">Image name.</param>
		/// <param name="ri">Ri.</param>
		public void LoadImage(Image image, string imageName, ResourceInformation ri) {
			LoadImageFromSpriteSheet(image, imageName, ri);
		}
		
		/// <summary>
		/// Loads the image from sprite sheet through ZennoVik.Assemblies.Components.SpriteSheet with Name.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="imageName">Image name.</param>
		/// <param name="spriteSheetName">Sprite sheet name.</param>
		public void LoadImageFromSpriteSheet(string name, string imageName, string spriteSheetName) {
			LoadImageFromSpriteSheet(GameObject.Find(name), imageName, spriteSheetName);
		}
		
		/// <summary>
		/// Loads the image from sprite sheet through ZennoVik.Assemblies.Components.SpriteSheet with GameObject.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="imageName">Image name.</param>
		/// <param name="spriteSheetName">Sprite sheet name.</param>
		public void LoadImageFromSpriteSheet(GameObject gameObject, string imageName, string spriteSheetName) {
			LoadImageFromSpriteSheet(gameObject, imageName, ResourceInformationList.instance.Find(ResourceInformation.ResourceType.SpriteSheet, spriteSheetName));
		}
		
		/// <summary>
		/// Loads the image from sprite sheet through ZennoVik.Assemblies.Components.SpriteSheet with ResourceInformation and Name.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="imageName">Image name.</param>
		/// <param name="ri">Ri.</param>
		public void LoadImageFromSpriteSheet(string name, string imageName, ResourceInformation ri) {
			LoadImageFromSpriteSheet(GameObject.Find(name), imageName, ri);
		}
		
		/// <summary>
		/// Loads the image from sprite sheet through ZennoVik.Assemblies.Components.SpriteSheet with ResourceInformation and GameObject.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="imageName">Image name.</param>
		/// <param name="ri">Ri.</param>
		public void LoadImageFromSpriteSheet(GameObject gameObject, string imageName, ResourceInformation ri) {
			if(null == gameObject) { return; }
			LoadImageFromSpriteSheet(gameObject.GetComponent<Image>(), imageName, ri);
		}
		
		/// <summary>
		/// Loads the image from sprite sheet through ZennoVik.Assemblies.Components.SpriteSheet with ZennoVik.Assemblies.Core.Image.
		/// </summary>
		/// <param name="image">Image.</param>
		/// <param name="imageName">Image name.</param>
		/// <param name="spriteSheetName">Sprite sheet name.</param>
		public void LoadImageFromSpriteSheet(Image image, string imageName, string spriteSheetName) {
			if(null == image) { return; }
			LoadImageFromSpriteSheet(image, imageName, ResourceInformationList.instance.Find(ResourceInformation.ResourceType.SpriteSheet, spriteSheetName));
		}
		
		/// <summary>
		/// Loads the image from sprite sheet through ZennoVik.Assemblies.Components.SpriteSheet with ZennoVik.Assemblies.Core.Image and ResourceInformation.
		/// </summary>
		/// <param name="image">Image.</param>
		/// <param name="imageName">Image name.</param>
		/// <param name="ri">Ri.</param>
		public void LoadImageFromSpriteSheet(Image image, string imageName, ResourceInformation ri) {
			if(null == image) { return; }
			StartCoroutine(LoadImageFromSpriteSheetCoroutine(image, imageName, ri));
		}
		
		/// <summary>
		/// Loads the image from sprite sheet through ZennoVik.Assemblies.Components.SpriteSheet with ZennoVik.Assemblies.Core.Image and ResourceInformation coroutine.
		/// </summary>
		/// <returns>The image from sprite sheet coroutine.</returns>
		/// <param name="image">Image.</param>
		/// <param name="imageName">Image name.</param>
		/// <param name="ri">Ri.</param>
		private IEnumerator LoadImageFromSpriteSheetCoroutine(Image image, string imageName, ResourceInformation ri) {
			// Polling also starts the prepare on the first call, through IsReadySpriteSheet. If a
			// download never succeeds, this coroutine keeps waiting.
			while(false == IsReadySpriteSheet(ri)) {
				yield return new WaitForSeconds(0.01f);
			}
			
			// The map entry can be missing even though the ready check passed. One way is an
			// unload between the ready check and this resume. The guard also covers a prefab
			// without a SpriteSheet component.
			if(false == spriteSheetMap.ContainsKey(ri.key) || false == spriteSheetMap[ri.key].HasComponent<SpriteSheet>()) {
				Debug.LogError("Could not load SpriteSheet \"{0}\".".Sprintf(ri.name));
				yield break;
			}
			
			SpriteSheet spriteSheet = spriteSheetMap[ri.key].GetComponent<SpriteSheet>();
			SpriteSheetMetaData spriteSheetMetaData = spriteSheet.goMetaData.GetComponent<SpriteSheetMetaData>();
			
			// If the plain name is not in the sheet, retry with the current locale as a suffix,
			// for example "title" becomes "title.<locale>". This lets one call choose a localized
			// variant.
			if(false == spriteSheetMetaData.spriteMap.ContainsKey(imageName)) {
				imageName = "{0}.{1}".Sprintf(imageName, I18N.currentLocale);
			}
			
			if(false == spriteSheetMetaData.spriteMap.ContainsKey(imageName)) {
				Debug.LogError("Could not find sprite \"{0}\" in \"{1}\".".Sprintf(imageName, ri.name));
				yield break;
			}
			
			// Half-size textures hold half the pixels, so the border and pixels-per-unit are
			// halved and the natural size is doubled. For example, a 64 px border becomes 32 and
			// 100 ppu becomes 50, which keeps the on-screen size the same as a full-size texture.
			float scaleRatio = 1;
			if(spriteSheet.isHalfSizeTexture) {
				scaleRatio = 2;
			}
			
			image.ksSpriteSheet = spriteSheet;
			image.uiSprite.type = image.spriteType;
			image.uiSprite.sprite = spriteSheet.CreateSprite(imageName, image.spriteBorder / scaleRatio, 100.0f / scaleRatio);
			image.uiSprite.material = spriteSheet.material;
			
			// A nonzero imageSize set on the Image overrides the size taken from the sprite.
			if(image.imageSize != Vector2.zero) {
				image.size = image.imageSize;
			} else {
				image.size = image.uiSprite.sprite.bounds.size * image.uiSprite.sprite.pixelsPerUnit * scaleRatio;
			}
			
			image.ApplyColor();
			
			image.resourceInformation = ri;
			image.hasCompleteLoadImage = true;
			
			// Counted only after a successful load. The early exits above leave the counter
			// unchanged, so every DecrementReferenceCounter must pair with a completed load.
			IncrementReferenceCounter(ri);
		}
		
		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		
		/// <summary>
		/// Determines whether is ready sprite sheets the specified spriteSheetNameList.
		/// </summary>
		/// <returns><c>true</c> if is ready sprite sheets the specified spriteSheetNameList; otherwise, <c>false</c>.</returns>
		/// <param name="spriteSheetNameList">Sprite sheet name list.</param>
		public bool IsReadySpriteSheets(List<string> spriteSheetNameList) {
			return IsReadySpriteSheets(spriteSheetNameList.ToArray());
		}
		
		/// <summary>
		/// Determines whether is ready sprite sheets the specified spriteSheetNames.
		/// </summary>
		/// <returns><c>true</c> if is ready sprite sheets the specified spriteSheetNames; otherwise, <c>false</c>.</returns>
		/// <param name="spriteSheetNames">Sprite sheet names.</param>
		public bool IsReadySpriteSheets(string[] spriteSheetNames) {
			bool f = true;
			
			foreach(string spriteSheetName in spriteSheetNames) {
				if(false == IsReadySpriteSheet(spriteSheetName)) {
					f = false;
				}
			}
			
			return f;
		}
		
		/// <summary>
		/// Determines whether is ready sprite sheet the specified spriteSheetName.
		/// </summary>
		/// <returns><c>true</c> if is ready sprite sheet the specified spriteSheetName; otherwise, <c>false</c>.</returns>
		/// <param name="spriteSheetName">Sprite sheet name.</param>
		public bool IsReadySpriteSheet(string spriteSheetName) {
			if(string.IsNullOrEmpty(spriteSheetName)) {
				return true;
			}
			
			return IsReadySpriteSheet(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.SpriteSheet, spriteSheetName));
		}
		
		/// <summary>
		/// Determines whether is ready sprite sheet the specified ri.
		/// </summary>
		/// <returns><c>true</c> if is ready sprite sheet the specified ri; otherwise, <c>false</c>.</returns>
		/// <param name="ri">Ri.</param>
		public bool IsReadySpriteSheet(ResourceInformation ri) {
			// A loaded instance counts as ready even if its status entry has been removed.
			if(spriteSheetMap.ContainsKey(ri.key)) {
				return true;
			}
			
			// A missing status entry means no prepare has started yet, so the first readiness
			// query starts it. A false entry means a prepare is already in progress.
			if(false == readyStatusMapForSpriteSheet.ContainsKey(ri.key)) {
				PrepareSpriteSheet(ri);
			}
			
			return readyStatusMapForSpriteSheet.ContainsKey(ri.key) && readyStatusMapForSpriteSheet[ri.key];
		}
		
		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		
		/// <summary>
		/// Prepares the sprite sheets the specified spriteSheetNameList.
		/// </summary>
		/// <param name="spriteSheetNameList">Sprite sheet name list.</param>
		public void PrepareSpriteSheets(List<string> spriteSheetNameList) {
			PrepareSpriteSheets(spriteSheetNameList.ToArray());
		}
		
		/// <summary>
		/// Prepares the sprite sheets the specified spriteSheetNames.
		/// </summary>
		/// <param name="spriteSheetNames">Sprite sheet names.</param>
		public void PrepareSpriteSheets(string[] spriteSheetNames) {
			foreach(string spriteSheetName in spriteSheetNames) {
				PrepareSpriteSheet(spriteSheetName);
			}
		}
		
		/// <summary>
		/// Prepares the sprite sheet the specified spriteSheetName.
		/// </summary>
		/// <param name="spriteSheetName">Sprite sheet name.</param>
		public void PrepareSpriteSheet(string spriteSheetName) {
			ResourceInformation ri = ResourceInformationList.instance.Find(ResourceInformation.ResourceType.SpriteSheet, spriteSheetName);
			
			PrepareSpriteSheet(ri);
		}
		
		/// <summary>
		/// Prepares the sprite sheet the specified ri.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public void PrepareSpriteSheet(ResourceInformation ri) {
			// Prepare is idempotent: it returns if the sheet is loaded or a prepare is pending.
			// Only UnloadSpriteSheet clears both entries, which allows a new attempt.
			if(spriteSheetMap.ContainsKey(ri.key)) {
				return;
			} else if(readyStatusMapForSpriteSheet.ContainsKey(ri.key)) {
				return;
			}
			
			// The false marker is written before the start event and before any async load. Repeat
			// calls made during the download see it and return, so only one instance is created.
			readyStatusMapForSpriteSheet[ri.key] = false;
			GetOnPrepareStart(ri).OnNext(ri);
			
			// This runs on completion for both the built-in path and the download path. Only here
			// does the status become true and the finish event fire.
			OnReserveGameObjectInstanceDelegate onReserveGameObjectInstance = (ResourceInformation resourceInformation, GameObject go) => {
				spriteSheetMap[resourceInformation.key] = go;
				spriteSheetMap[resourceInformation.key].name = resourceInformation.name;
				spriteSheetMap[resourceInformation.key].transform.SetParent(containerSpriteSheet.transform);
				
				readyStatusMapForSpriteSheet[resourceInformation.key] = true;
				GetOnPrepareFinish(resourceInformation).OnNext(resourceInformation);
			};
			
			// Downloaded textures and metadata replace the prefab's own values only when they are
			// present. For the built-in path all three are null, so the prefab's serialized values
			// are used.
			InstantiateSpriteSheetPrefabDelegate onInstantiateSpriteSheetPrefab = (ResourceInformation resourceInformation, Texture2D textureNormal, Texture2D textureMasked, GameObject goMetaData) => {
				GameObject spritePrefab = (GameObject)MonoBehaviour.Instantiate(Resources.Load<GameObject>(resourceInformation.prefabPath));
				SpriteSheet spriteSheet = spritePrefab.GetComponent<SpriteSheet>();
				
				if(null != textureNormal) {
					spriteSheet.textureNormal = textureNormal;
				}
				
				if(null != textureMasked) {
					spriteSheet.textureMasked = textureMasked;
				}
				
				if(null != goMetaData && null != goMetaData.GetComponent<SpriteSheetMetaData>()) {
					spriteSheet.goMetaData = goMetaData;
				}
				
				// A shader set on the prefab takes priority. Otherwise the masked or normal
				// default is chosen by hasMask.
				Shader shader;
				if(null != spriteSheet.shader) {
					shader = spriteSheet.shader;
				} else if(resourceInformation.hasMask) {
					shader = Shader.Find("ZennoVik/UI/Masked/Default");
				} else {
					shader = Shader.Find("ZennoVik/UI/Normal/Default");
				}

				Material material = new Material(shader);
				if(null != spriteSheet.textureNormal) {
					material.SetTexture("_MainTex", spriteSheet.textureNormal);
				}
				if(null != spriteSheet.textureMasked) {
					material.SetTexture("_MaskTex", spriteSheet.textureMasked);
				}
				spriteSheet.material = material;
				
				return spritePrefab;
			};
			
			switch(ri.loadType) {
			case ResourceInformation.LoadType.IncludeBinary:
				if(false == spriteSheetMap.ContainsKey(ri.key)) {
					onReserveGameObjectInstance(ri, onInstantiateSpriteSheetPrefab(ri, null, null, null));
				}
				break;
				
			case ResourceInformation.LoadType.AssetArchive:
			case ResourceInformation.LoadType.AssetBundle:
				DownloadableAsset.OnSuccessLoadDelegate onSuccessLoadSpriteSheet = (DownloadableAsset da) => {
					onReserveGameObjectInstance(
						da.ri, 
						onInstantiateSpriteSheetPrefab(
							da.ri, 
							(da.textureMap.ContainsKey(".png") ? da.textureMap[".png"] : null), 
							(da.textureMap.ContainsKey(".mask.png") ? da.textureMap[".mask.png"] : null), 
							(da.goSpriteSheetMetaDataMap.ContainsKey(".prefab") ? da.goSpriteSheetMetaDataMap[".prefab"] : null)
						)
					);
				};
				
				// A failed load only logs. The status stays false, so IsReadySpriteSheet keeps
				// returning false and waiting coroutines keep polling.
				DownloadableAsset.OnFailureLoadDelegate onFailureLoadSpriteSheet = (DownloadableAsset da, string errorMessage) => {
					Debug.LogError("Failure to Load DownloadableAsset: [ Asset: {0}, Message: {1}]", da.ri.baseName, errorMessage);
				};
				
				// Load types not listed in this switch create nothing, and the status stays false.
				DownloadableAsset.LoadByLoadType(ri, onSuccessLoadSpriteSheet, onFailureLoadSpriteSheet, false);
				break;
			}
		}
		
		/// <summary>
		/// Unloads the sprite sheet by name.
		/// </summary>
		/// <param name="name">Name.</param>
		public void UnloadSpriteSheetByName(string name) {
			UnloadSpriteSheet(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.SpriteSheet, name));
		}

		/// <summary>
		/// Unloads the sprite sheet by key.
		/// </summary>
		/// <param name="key">Key.</param>
		public void UnloadSpriteSheetByKey(string key) {
			UnloadSpriteSheet(ResourceInformationList.instance.Find(key));
		}
		
		/// <summary>
		/// Unloads the sprite sheet by names.
		/// </summary>
		/// <param name="names">Names.</param>
		public void UnloadSpriteSheetByNames(string[] names) {
			foreach(string name in names) {
				UnloadSpriteSheetByName(name);
			}
		}
		
		/// <summary>
		/// Unloads the sprite sheet by names.
		/// </summary>
		/// <param name="names">Names.</param>
		public void UnloadSpriteSheetByNames(List<string> names) {
			UnloadSpriteSheetByNames(names.ToArray());
		}
		
		/// <summary>
		/// Unloads the sprite sheet by keys.
		/// </summary>
		/// <param name="keys">Keys.</param>
		public void UnloadSpriteSheetByKeys(string[] keys) {
			foreach(string key in keys) {
				UnloadSpriteSheetByKey(key);
			}
		}
		
		/// <summary>
		/// Unloads the sprite sheet by keys.
		/// </summary>
		/// <param name="keys">Keys.</param>
		public void UnloadSpriteSheetByKeys(List<string> keys) {
			UnloadSpriteSheetByKeys(keys.ToArray());
		}
		
		/// <summary>
		/// Unloads the sprite sheet.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public void UnloadSpriteSheet(ResourceInformation ri) {
			if(null == ri) { return; }
			
			// Protected entries are left fully intact, including their status and subjects.
			if(false == removeProtectionMap.ContainsKey(ri) || false == removeProtectionMap[ri]) {
				if(spriteSheetMap.ContainsKey(ri.key)) {
					Destroy(spriteSheetMap[ri.key]);
					// The entry is set to null before it is removed. Destroy is deferred to the
					// end of the frame, so the GameObject itself still exists until then.
					spriteSheetMap[ri.key] = null;
					spriteSheetMap.Remove(ri.key);
				}
				if(readyStatusMapForSpriteSheet.ContainsKey(ri.key)) {
					readyStatusMapForSpriteSheet.Remove(ri.key);
				}
				
				CompleteOnPrepareObservables(ri);
			}
		}
		
		/// <summary>
		/// Unloads the sprite sheet all.
		/// </summary>
		public void UnloadSpriteSheetAll() {
			// Keys are copied first because unloading removes entries from spriteSheetMap, and the
			// map cannot change while it is being enumerated.
			string[] keys = new string[spriteSheetMap.Count];
			int i = 0;
			foreach(string key in spriteSheetMap.Keys) {
				keys[i++] = key;
			}
			
			foreach(string key in keys) {
				UnloadSpriteSheetByKey(key);
			}
			
			// This frees assets that are no longer referenced once the destroyed instances are
			// gone.
			Resources.UnloadUnusedAssets();
		}
		
		/// <summary>
		/// Sets Remove protection By names.
		/// </summary>
		/// <param name="names">Names.</param>
		/// <param name="protect">If set to <c>true</c> protect.</param>
		public void SetSpriteSheetRemoveProtectionByNames(string[] names, bool protect) {
			foreach(string name in names) {
				SetSpriteSheetRemoveProtectionByName(name, protect);
			}
		}
		
		/// <summary>
		/// Sets Remove protection by names.
		/// </summary>
		/// <param name="names">Names.</param>
		/// <param name="protect">If set to <c>true</c> protect.</param>
		public void SetSpriteSheetRemoveProtectionByNames(List<string> names, bool protect) {
			SetSpriteSheetRemoveProtectionByNames(names.ToArray(), protect);
		}
		
		/// <summary>
		/// Sets the remove protection by keys.
		/// </summary>
		/// <param name="keys">Keys.</param>
		/// <param name="protect">If set to <c>true</c> protect.</param>
		public void SetSpriteSheetRemoveProtectionByKeys(string[] keys, bool protect) {
			foreach(string key in keys) {
				SetSpriteSheetRemoveProtectionByKey(key, protect);
			}
		}
		
		/// <summary>
		/// Sets the remove protection by name.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="protect">If set to <c>true</c> protect.</param>
		public void SetSpriteSheetRemoveProtectionByName(string name, bool protect) {
			SetSpriteSheetRemoveProtection(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.SpriteSheet, name), protect);
		}
		
		/// <summary>
		/// Sets the remove protection by key.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="protect">If set to <c>true</c> protect.</param>
		public void SetSpriteSheetRemoveProtectionByKey(string key, bool protect) {
			SetSpriteSheetRemoveProtection(ResourceInformationList.instance.Find(key), protect);
		}

		/// <summary>
		/// Sets the remove protection.
		/// </summary>
		/// <param name="ri">Ri.</param>
		/// <param name="protect">If set to <c>true</c> protect.</param>
		public void SetSpriteSheetRemoveProtection(ResourceInformation ri, bool protect) {
			// Protection is stored per ResourceInformation and is shared across all resource
			// types. UnloadSpriteSheet, UnloadRawImage and UnloadUnusedResources check it.
			removeProtectionMap[ri] = protect;
		}
		
		// ----===========**********=============**********============**********============**********============**********============**********============**********============

		/// <summary>
		/// Load the specified image through ZennoVik.Assemblies.Components.RawImage with Name.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="rawImagePath">Raw image path.</param>
		public void LoadImage(string name, string rawImagePath) {
			LoadImageFromRawImage(name, rawImagePath);
		}
		
		/// <summary>
		/// Load the specified image through ZennoVik.Assemblies.Components.RawImage with GameObject.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="rawImagePath">Raw image path.</param>
		public void LoadImage(GameObject gameObject, string rawImagePath) {
			LoadImageFromRawImage(gameObject, rawImagePath);
		}
		
		/// <summary>
		/// Load the specified image through ZennoVik.Assemblies.Components.RawImage with ZennoVik.Assemblies.Core.Image.
		/// </summary>
		/// <param name="image">Image.</param>
		/// <param name="rawImagePath">Raw image path.</param>
		public void LoadImage(Image image, string rawImagePath) {
			LoadImageFromRawImage(image, rawImagePath);
		}
		
		/// <summary>
		/// Load the specified image through ZennoVik.Assemblies.Components.RawImage with ResourceInformation and Name.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="ri">Ri.</param>
		public void LoadImage(string name, ResourceInformation ri) {
			LoadImageFromRawImage(name, ri);
		}
		
		/// <summary>
		/// Load the specified image through ZennoVik.Assemblies.Components.RawImage with ResourceInformation and GameObject.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="ri">Ri.</param>
		public void LoadImage(GameObject gameObject, ResourceInformation ri) {
			LoadImageFromRawImage(gameObject, ri);
		}
		
		/// <summary>
		/// Load the specified image through ZennoVik.Assemblies.Components.RawImage with ResourceInformation and ZennoVik.Assemblies.Core.Image.
		/// </summary>
		/// <param name="image">Image.</param>
		/// <param name="ri">Ri.</param>
		public void LoadImage(Image image, ResourceInformation ri) {
			LoadImageFromRawImage(image, ri);
		}
		
		/// <summary>
		/// Load the specified image with GameObject and binary and shader.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="binary">Binary.</param>
		public void LoadImage(string name, byte[] binary) {
			LoadImageFromBinary(name, binary);
		}
		
		/// <summary>
		/// Load the specified image with GameObject, binary and shader.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="binary">Binary.</param>
		public void LoadImage(GameObject gameObject, byte[] binary) {
			LoadImageFromBinary(gameObject, binary);
		}
		
		/// <summary>
		/// Load the specified image with GameObject, binary and shader.
		/// </summary>
		/// <param name="image">Image.</param>
		/// <param name="binary">Binary.</param>
		public void LoadImage(Image image, byte[] binary) {
			LoadImageFromBinary(image, binary);
		}
		
		/// <summary>
		/// Load the specified image with GameObject and texture and shader.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="texture">Texture.</param>
		public void LoadImage(string name, Texture texture) {
			LoadImageFromTexture(name, texture);
		}
		
		/// <summary>
		/// Load the specified image with GameObject, texture and shader.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="texture">Texture.</param>
		public void LoadImage(GameObject gameObject, Texture texture) {
			LoadImageFromTexture(gameObject, texture);
		}
		
		/// <summary>
		/// Load the specified image with GameObject, texture and shader.
		/// </summary>
		/// <param name="image">Image.</param>
		/// <param name="texture">Texture.</param>
		public void LoadImage(Image image, Texture texture) {
			LoadImageFromTexture(image, texture);
		}

		/// <summary>
		/// Loads the image from raw image through ZennoVik.Assemblies.Components.RawImage with GameObject Name.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="rawImagePath">Raw image path.</param>
		public void LoadImageFromRawImage(string name, string rawImagePath) {
			LoadImageFromRawImage(GameObject.Find(name), rawImagePath);
		}
		
		/// <summary>
		/// Loads the image from raw image through ZennoVik.Assemblies.Components.RawImage with GameObject and Name.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="rawImagePath">Raw image path.</param>
		public void LoadImageFromRawImage(GameObject gameObject, string rawImagePath) {
			LoadImageFromRawImage(gameObject, ResourceInformationList.instance.Find(ResourceInformation.ResourceType.RawImage, rawImagePath));
		}

		/// <summary>
		/// Loads the image from raw image through ZennoVik.Assemblies.Components.RawImage width GameObject Name and ResourceInformation.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="ri">Ri.</param>
		public void LoadImageFromRawImage(string name, ResourceInformation ri) {
			LoadImageFromRawImage(GameObject.Find(name), ri);
		}

		/// <summary>
		/// Loads the image from raw image through ZennoVik.Assemblies.Components.RawImage with GameObject and ResourceInformation.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="ri">Ri.</param>
		public void LoadImageFromRawImage(GameObject gameObject, ResourceInformation ri) {
			if(null == gameObject) { return; }
			LoadImageFromRawImage(gameObject.GetComponent<Image>(), ri);
		}
		
		/// <summary>
		/// Loads the image from raw image through ZennoVik.Assemblies.Components.RawImage with ZennoVik.Assemblies.Core.Image and Raw image path.
		/// </summary>
		/// <param name="image">Image.</param>
		/// <param name="rawImagePath">Raw image path.</param>
		public void LoadImageFromRawImage(Image image, string rawImagePath) {
			if(null == image) { return; }
			LoadImageFromRawImage(image, ResourceInformationList.instance.Find(ResourceInformation.ResourceType.RawImage, rawImagePath));
		}
		
		/// <summary>
		/// Loads the image from raw image through ZennoVik.Assemblies.Components.RawImage with ZennoVik.Assemblies.Core.Image and ResourceInformation.
		/// </summary>
		/// <param name="image">Image.</param>
		/// <param name="ri">Ri.</param>
		public void LoadImageFromRawImage(Image image, ResourceInformation ri) {
			if(null == image) { return; }
			StartCoroutine(LoadImageFromRawImageCoroutine(image, ri));
		}
		
		/// <summary>
		/// Loads the image from raw image through ZennoVik.Assemblies.Components.RawImage with ZennoVik.Assemblies.Core.Image and ResourceInformation coroutine.
		/// </summary>
		/// <returns>The image from raw image coroutine.</returns>
		/// <param name="image">Image.</param>
		/// <param name="ri">Ri.</param>
		private IEnumerator LoadImageFromRawImageCoroutine(Image image, ResourceInformation ri) {
			while(false == IsReadyRawImage(ri)) {
				yield return new WaitForSeconds(0.01f);
			}
			
			if(false == rawImageMap.ContainsKey(ri.key) || false == rawImageMap[ri.key].HasComponent<ZennoVik.Assemblies.Components.RawImage>()) {
				Debug.LogError("Could not load RawImage \"{0}\".".Sprintf(ri.name));
				yield break;
			}
			
			ZennoVik.Assemblies.Components.RawImage rawImage = rawImageMap[ri.key].GetComponent<ZennoVik.Assemblies.Components.RawImage>();
			
			image.ksRawImage = rawImage;
			image.uiRawImage.texture = rawImage.textureNormal;
			image.uiRawImage.material = rawImage.material;
			
			if(image.imageSize != Vector2.zero) {
				image.size = image.imageSize;
			} else {
				image.size = new Vector2(rawImage.width, rawImage.height);
			}
			
			image.ApplyColor();
			
			image.resourceInformation = ri;
			image.hasCompleteLoadImage = true;
			
			IncrementReferenceCounter(ri);
		}
		
		/// <summary>
		/// Loads the image from binary.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="binary">Binary.</param>
		/// <param name="shader">Shader.</param>
		public void LoadImageFromBinary(string name, byte[] binary, Shader shader = null) {
			LoadImageFromBinary(GameObject.Find(name), binary, shader);
		}
		
		/// <summary>
		/// Loads the image from binary.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="binary">Binary.</param>
		/// <param name="shader">Shader.</param>
		public void LoadImageFromBinary(GameObject gameObject, byte[] binary, Shader shader = null) {
			if(null == gameObject) { return; }
			LoadImageFromBinary(gameObject.GetComponent<Image>(), binary, shader);
		}
		
		/// <summary>
		/// Loads the image from binary.
		/// </summary>
		/// <param name="image">Image.</param>
		/// <param name="binary">Binary.</param>
		/// <param name="shader">Shader.</param>
		public void LoadImageFromBinary(Image image, byte[] binary, Shader shader = null) {
			if(null == image) { return; }
			
			// A fresh material and texture are created on every call and are not registered in any
			// map or counter. They are not released by Unload*All or by the reference counter.
			UnityEngine.Material material = new UnityEngine.Material((null == shader) ? Shader.Find("ZennoVik/UI/Normal/Default") : shader);
			// The 1×1 size is a placeholder; LoadImage resizes the texture to the decoded image.
			UnityEngine.Texture2D texture = new UnityEngine.Texture2D(1, 1, TextureFormat.ARGB32, false);
			texture.LoadImage(binary);
			material.mainTexture = texture;
			
			image.uiRawImage.texture = texture;
			image.uiRawImage.material = material;
			
			if(image.imageSize != Vector2.zero) {
				image.size = image.imageSize;
			} else {
				image.size = new Vector2(texture.width, texture.height);
			}
			
			image.ApplyColor();
			
			image.hasCompleteLoadImage = true;
			
			// Clearing these locals only drops this method's references; the image still holds the
			// texture.
			texture = null;
			binary = null;
		}
		
		/// <summary>
		/// Loads the image from texture.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="texture">Texture.</param>
		/// <param name="shader">Shader.</param>
		public void LoadImageFromTexture(string name, Texture texture, Shader shader = null) {
			LoadImageFromTexture(GameObject.Find(name), texture, shader);
		}
		
		/// <summary>
		/// Loads the image from texture.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="texture">Texture.</param>
		/// <param name="shader">Shader.</param>
		public void LoadImageFromTexture(GameObject gameObject, Texture texture, Shader shader = null) {
			if(null == gameObject) { return; }
			LoadImageFromTexture(gameObject.GetComponent<Image>(), texture, shader);
		}
		
		/// <summary>
		/// Loads the image from texture.
		/// </summary>
		/// <param name="image">Image.</param>
		/// <param name="texture">Texture.</param>
		/// <param name="shader">Shader.</param>
		public void LoadImageFromTexture(Image image, Texture texture, Shader shader = null) {
			if(null == image) { return; }
			
			// No reference counting is done here, so the caller keeps ownership of the texture.
			UnityEngine.Material material = new UnityEngine.Material((null == shader) ? Shader.Find("ZennoVik/UI/Normal/Default") : shader);
			material.mainTexture = texture;
			
			image.uiRawImage.texture = texture;
			image.uiRawImage.material = material;
			
			if(image.imageSize != Vector2.zero) {
				image.size = image.imageSize;
			} else {
				// This path needs a non-null texture whenever imageSize is zero.
				image.size = new Vector2(texture.width, texture.height);
			}
			
			image.ApplyColor();
			image.hasCompleteLoadImage = true;
			
			texture = null;
		}
		
		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		
		/// <summary>
		/// Determines whether is ready raw images the specified rawImageNames.
		/// </summary>
		/// <returns><c>true</c> if is ready raw images the specified rawImageNames; otherwise, <c>false</c>.</returns>
		/// <param name="rawImageNames">Raw image names.</param>
		public bool IsReadyRawImages(List<string> rawImageNames) {
			return IsReadyRawImages(rawImageNames.ToArray());
		}
		
		/// <summary>
		/// Determines whether is ready raw images the specified rawImageNames.
		/// </summary>
		/// <returns><c>true</c> if is ready raw images the specified rawImageNames; otherwise, <c>false</c>.</returns>
		/// <param name="rawImageNames">Raw image names.</param>
		public bool IsReadyRawImages(string[] rawImageNames) {
			bool f = true;
			
			foreach(string rawImageName in rawImageNames) {
				if(false == IsReadyRawImage(rawImageName)) {
					f = false;
				}
			}
			
			return f;
		}
		
		/// <summary>
		/// Determines whether is ready raw image the specified rawImageName.
		/// </summary>
		/// <returns><c>true</c> if is ready raw image the specified rawImageName; otherwise, <c>false</c>.</returns>
		/// <param name="rawImageName">Raw image name.</param>
		public bool IsReadyRawImage(string rawImageName) {
			if(string.IsNullOrEmpty(rawImageName)) {
				return true;
			}
			
			return IsReadyRawImage(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.RawImage, rawImageName));
		}

		/// <summary>
		/// Determines whether is ready raw image the specified ri.
		/// </summary>
		/// <returns><c>true</c> if is ready raw image the specified ri; otherwise, <c>false</c>.</returns>
		/// <param name="ri">Ri.</param>
		public bool IsReadyRawImage(ResourceInformation ri) {
			if(rawImageMap.ContainsKey(ri.key)) {
				return true;
			}
			
			if(false == readyStatusMapForRawImage.ContainsKey(ri.key)) {
				PrepareRawImage(ri);
			}
			
			return readyStatusMapForRawImage.ContainsKey(ri.key) && readyStatusMapForRawImage[ri.key];
		}
		
		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		
		/// <summary>
		/// Prepares the raw images the specified rawImageNames.
		/// </summary>
		/// <param name="rawImageNames">Raw image names.</param>
		public void PrepareRawImages(List<string> rawImageNames) {
			PrepareRawImages(rawImageNames.ToArray());
		}
		
		/// <summary>
		/// Prepares the raw images the specified rawImageNames.
		/// </summary>
		/// <param name="rawImageNames">Raw image names.</param>
		public void PrepareRawImages(string[] rawImageNames) {
			foreach(string rawImageName in rawImageNames) {
				PrepareRawImage(rawImageName);
			}
		}
		
		/// <summary>
		/// Prepares the raw image the specified rawImageName.
		/// </summary>
		/// <param name="rawImageName">Raw image name.</param>
		public void PrepareRawImage(string rawImageName) {
			ResourceInformation ri = ResourceInformationList.instance.Find(ResourceInformation.ResourceType.RawImage, rawImageName);
			
			PrepareRawImage(ri);
		}
		
		/// <summary>
		/// Prepares the raw image the specified ri.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public void PrepareRawImage(ResourceInformation ri) {
			if(rawImageMap.ContainsKey(ri.key)) {
				return;
			} else if(readyStatusMapForRawImage.ContainsKey(ri.key)) {
				return;
			}
			
			readyStatusMapForRawImage[ri.key] = false;
			GetOnPrepareStart(ri).OnNext(ri);
			
			OnReserveGameObjectInstanceDelegate onReserveGameObjectInstance = (ResourceInformation resourceInformation, GameObject go) => {
				rawImageMap[resourceInformation.key] = go;
				// "/" in resource names becomes "@" so the GameObject name holds no path
				// separators.
				rawImageMap[resourceInformation.key].name = resourceInformation.name.Replace("/", "@");
				rawImageMap[resourceInformation.key].transform.SetParent(containerRawImage.transform);
				
				readyStatusMapForRawImage[resourceInformation.key] = true;
				GetOnPrepareFinish(resourceInformation).OnNext(resourceInformation);
			};
			
			InstantiateRawImagePrefabDelegate onInstantiateRawImagePrefab = (ResourceInformation resourceInformation, Texture2D textureNormal, Texture2D textureMasked) => {
				GameObject rawImagePrefab = (GameObject)MonoBehaviour.Instantiate(Resources.Load<GameObject>(resourceInformation.prefabPath));
				ZennoVik.Assemblies.Components.RawImage rawImage = rawImagePrefab.GetComponent<ZennoVik.Assemblies.Components.RawImage>();
				
				if(null != textureNormal) {
					rawImage.textureNormal = textureNormal;
				}
				if(null != textureMasked) {
					rawImage.textureMasked = textureMasked;
				}
				
				Shader shader;
				if(null != rawImage.shader) {
					shader = rawImage.shader;
				} else if(resourceInformation.hasMask) {
					shader = Shader.Find("ZennoVik/UI/Masked/Default");
				} else {
					shader = Shader.Find("ZennoVik/UI/Normal/Default");
				}

				UnityEngine.Material material = new UnityEngine.Material(shader);
				if(null != rawImage.textureNormal) {
					material.SetTexture("_MainTex", rawImage.textureNormal);
				}
				if(null != rawImage.textureMasked) {
					material.SetTexture("_MaskTex", rawImage.textureMasked);
				}
				rawImage.material = material;
				
				return rawImagePrefab;
			};
			
			switch(ri.loadType) {
			case ResourceInformation.LoadType.IncludeBinary:
				if(false == rawImageMap.ContainsKey(ri.key)) {
					onReserveGameObjectInstance(ri, onInstantiateRawImagePrefab(ri, null, null));
				}
				break;
				
			case ResourceInformation.LoadType.AssetArchive:
			case ResourceInformation.LoadType.AssetBundle:
				DownloadableAsset.OnSuccessLoadDelegate onSuccessLoadRawImage = (DownloadableAsset da) => {
					onReserveGameObjectInstance(
						da.ri, 
						onInstantiateRawImagePrefab(
							da.ri,
							(da.textureMap.ContainsKey(".png") ? da.textureMap[".png"] : null), 
							(da.textureMap.ContainsKey(".mask.png") ? da.textureMap[".mask.png"] : null)
						)
					);
				};
				
				DownloadableAsset.OnFailureLoadDelegate onFailureLoadRawImage = (DownloadableAsset da, string errorMessage) => {
					Debug.LogError("Failure to Load DownloadableAsset: [ Asset: {0}, Message: {1}]", da.ri.baseName, errorMessage);
				};
				
				DownloadableAsset.LoadByLoadType(ri, onSuccessLoadRawImage, onFailureLoadRawImage, false);
				break;
			}
		}
		
		/// <summary>
		/// Unloads the raw image by key.
		/// </summary>
		/// <param name="key">Key.</param>
		public void UnloadRawImageByKey(string key) {
			UnloadRawImage(ResourceInformationList.instance.Find(key));
		}
		
		/// <summary>
		/// Unloads the raw image by name.
		/// </summary>
		/// <param name="name">Name.</param>
		public void UnloadRawImageByName(string name) {
			UnloadRawImage(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.RawImage, name));
		}
		
		/// <summary>
		/// Unloads the raw image.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public void UnloadRawImage(ResourceInformation ri) {
			if(null == ri) { return; }
			
			if(false == removeProtectionMap.ContainsKey(ri) || false == removeProtectionMap[ri]) {
				if(rawImageMap.ContainsKey(ri.key)) {
					Destroy(rawImageMap[ri.key]);
					rawImageMap[ri.key] = null;
					rawImageMap.Remove(ri.key);
				}
				if(readyStatusMapForRawImage.ContainsKey(ri.key)) {
					readyStatusMapForRawImage.Remove(ri.key);
				}
				
				CompleteOnPrepareObservables(ri);
			}
		}
		
		/// <summary>
		/// Unloads the raw image all.
		/// </summary>
		public void UnloadRawImageAll() {
			string[] keys = new string[rawImageMap.Count];
			int i = 0;
			foreach(string key in rawImageMap.Keys) {
				keys[i++] = key;
			}
			
			foreach(string key in keys) {
				UnloadRawImageByKey(key);
			}
			
			Resources.UnloadUnusedAssets();
		}
		
		/// <summary>
		/// Sets Remove protection By names.
		/// </summary>
		/// <param name="names">Names.</param>
		/// <param name="protect">If set to <c>true</c> protect.</param>
		public void SetRawImageRemoveProtectionByNames(string[] names, bool protect) {
			foreach(string name in names) {
				SetRawImageRemoveProtectionByName(name, protect);
			}
		}
		
		/// <summary>
		/// Sets Remove protection by names.
		/// </summary>
		/// <param name="names">Names.</param>
		/// <param name="protect">If set to <c>true</c> protect.</param>
		public void SetRawImageRemoveProtectionByNames(List<string> names, bool protect) {
			SetRawImageRemoveProtectionByNames(names.ToArray(), protect);
		}
		
		/// <summary>
		/// Sets the remove protection by keys.
		/// </summary>
		/// <param name="keys">Keys.</param>
		/// <param name="protect">If set to <c>true</c> protect.</param>
		public void SetRawImageRemoveProtectionByKeys(string[] keys, bool protect) {
			foreach(string key in keys) {
				SetRawImageRemoveProtectionByKey(key, protect);
			}
		}
		
		/// <summary>
		/// Sets the remove protection by name.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="protect">If set to <c>true</c> protect.</param>
		public void SetRawImageRemoveProtectionByName(string name, bool protect) {
			SetRawImageRemoveProtection(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.RawImage, name), protect);
		}
		
		/// <summary>
		/// Sets the remove protection by key.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="protect">If set to <c>true</c> protect.</param>
		public void SetRawImageRemoveProtectionByKey(string key, bool protect) {
			SetRawImageRemoveProtection(ResourceInformationList.instance.Find(key), protect);
		}
		
		/// <summary>
		/// Sets the remove protection.
		/// </summary>
		/// <param name="ri">Ri.</param>
		/// <param name="protect">If set to <c>true</c> protect.</param>
		public void SetRawImageRemoveProtection(ResourceInformation ri, bool protect) {
			removeProtectionMap[ri] = protect;
		}

		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		
		/// <summary>
		/// Loads the particle.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="particlePath">Particle path.</param>
		public void LoadParticle(string name, string particlePath) {
			LoadParticle(GameObject.Find(name), particlePath);
		}
		
		/// <summary>
		/// Loads the particle.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="particlePath">Particle path.</param>
		public void LoadParticle(GameObject gameObject, string particlePath) {
			LoadParticle(gameObject, ResourceInformationList.instance.Find(ResourceInformation.ResourceType.Particle, particlePath));
		}
		
		/// <summary>
		/// Loads the particle.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="ri">Ri.</param>
		public void LoadParticle(string name, ResourceInformation ri) {
			LoadParticle(GameObject.Find(name), ri);
		}
		
		/// <summary>
		/// Loads the particle.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="ri">Ri.</param>
		public void LoadParticle(GameObject gameObject, ResourceInformation ri) {
			if(null == gameObject) { return; }
			LoadParticle(gameObject.GetComponent<ZennoVik.Assemblies.Core.Particle>(), ri);
		}
		
		/// <summary>
		/// Loads the particle on ZennoVik.Assemblies.Core.Particle.
		/// </summary>
		/// <param name="particle">Particle.</param>
		/// <param name="particlePath">Particle path.</param>
		public void LoadParticle(ZennoVik.Assemblies.Core.Particle particle, string particlePath) {
			if(null == particle) { return; }
			LoadParticle(particle, ResourceInformationList.instance.Find(ResourceInformation.ResourceType.Particle, particlePath));
		}
		
		/// <summary>
		/// Loads the particle on ZennoVik.Assemblies.Core.Particle.
		/// </summary>
		/// <param name="particle">Particle.</param>
		/// <param name="ri">Ri.</param>
		public void LoadParticle(ZennoVik.Assemblies.Core.Particle particle, ResourceInformation ri) {
			if(null == particle) { return; }
			StartCoroutine(LoadParticleCoroutine(particle, ri));
		}
		
		/// <summary>
		/// Loads the particle coroutine.
		/// </summary>
		/// <returns>The particle coroutine.</returns>
		/// <param name="particle">Particle.</param>
		/// <param name="ri">ResourceInformation.</param>
		private IEnumerator LoadParticleCoroutine(ZennoVik.Assemblies.Core.Particle particle, ResourceInformation ri) {
			// Waits one frame per poll. The sprite sheet and raw image loaders wait 0.01 s
			// instead.
			while(false == IsReadyParticle(ri)) {
				yield return null;
			}
			
			if(false == particleMap.ContainsKey(ri.key) || false == particleMap[ri.key].HasComponent<ParticleSystem>()) {
				Debug.LogError("Could not load Particle \"{0}\".".Sprintf(ri.name));
				yield break;
			}
			
			// The cached particle is a disabled template. Each user gets its own clone, which is
			// activated below.
			GameObject goParticle = (GameObject)MonoBehaviour.Instantiate(particleMap[ri.key]);
			goParticle.transform.SetParent(particle.transform);
			goParticle.transform.localPosition = Vector3.zero;
			goParticle.transform.localRotation = Quaternion.identity;
			goParticle.transform.localScale = Vector3.one;
			particle.uParticle = goParticle.GetComponent<ParticleSystem>();
			
			particle.uParticle.gameObject.SetActive(true);
			
			particle.resourceInformation = ri;
			
			IncrementReferenceCounter(ri);
		}
		
		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		
		/// <summary>
		/// Determines whether is ready particles the specified particleNames.
		/// </summary>
		/// <returns><c>true</c> if is ready particles the specified particleNames; otherwise, <c>false</c>.</returns>
		/// <param name="particleNames">Particle names.</param>
		public bool IsReadyParticles(List<string> particleNames) {
			return IsReadyParticles(particleNames.ToArray());
		}
		
		/// <summary>
		/// Determines whether is ready particles the specified particleNames.
		/// <returns><c>true</c> if is ready particles the specified particleNames; otherwise, <c>false</c>.</returns>
		/// <param name="particleNames">Particle names.</param>
		/// </summary>
		public bool IsReadyParticles(string[] particleNames) {
			bool f = true;
			
			foreach(string particleName in particleNames) {
				if(false == IsReadyParticle(particleName)) {
					f = false;
				}
			}
			
			return f;
		}
		
		/// <summary>
		/// Determines whether is ready particle the specified particleName.
		/// </summary>
		/// <returns><c>true</c> if is ready particle the specified particleName; otherwise, <c>false</c>.</returns>
		/// <param name="particleName">Particle name.</param>
		public bool IsReadyParticle(string particleName) {
			if(string.IsNullOrEmpty(particleName)) {
				return true;
			}
			
			return IsReadyParticle(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.Particle, particleName));
		}
		
		/// <summary>
		/// Determines whether is ready particle the specified ri.
		/// </summary>
		/// <returns><c>true</c> if is ready particle the specified ri; otherwise, <c>false</c>.</returns>
		/// <param name="ri">Ri.</param>
		public bool IsReadyParticle(ResourceInformation ri) {
			if(particleMap.ContainsKey(ri.key)) {
				return true;
			}

			if(false == readyStatusMapForParticle.ContainsKey(ri.key)) {
				PrepareParticle(ri);
			}
			
			return readyStatusMapForParticle.ContainsKey(ri.key) && readyStatusMapForParticle[ri.key];
		}
		
		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		
		/// <summary>
		/// Prepares the particles the specified particleNames.
		/// </summary>
		/// <param name="particleNames">Particle names.</param>
		public void PrepareParticles(List<string> particleNames) {
			PrepareParticles(particleNames.ToArray());
		}
		
		/// <summary>
		/// Prepares the particles the specified particleNames.
		/// </summary>
		/// <param name="particleNames">Particle names.</param>
		public void PrepareParticles(string[] particleNames) {
			foreach(string particleName in particleNames) {
				PrepareParticle(particleName);
			}
		}
		
		/// <summary>
		/// Prepares the particle the specified particleName.
		/// </summary>
		/// <param name="particleName">Particle name.</param>
		public void PrepareParticle(string particleName) {
			ResourceInformation ri = ResourceInformationList.instance.Find(ResourceInformation.ResourceType.Particle, particleName);
			
			PrepareParticle(ri);
		}
		
		/// <summary>
		/// Prepares the particle the specified ri.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public void PrepareParticle(ResourceInformation ri) {
			if(particleMap.ContainsKey(ri.key)) {
				return;
			} else if(readyStatusMapForParticle.ContainsKey(ri.key)) {
				return;
			}
			
			// Only IncludeBinary is handled, so other load types leave the status false and
			// LoadParticle keeps waiting.
			readyStatusMapForParticle[ri.key] = false;
			
			OnReserveGameObjectInstanceDelegate onReserveGameObjectInstance = (ResourceInformation resourceInformation, GameObject go) => {
				// The template is deactivated before it is parented so that it does not emit under
				// the container.
				go.SetActive(false);
				particleMap[resourceInformation.key] = go;
				particleMap[resourceInformation.key].name = resourceInformation.name.Replace("/", "@");
				particleMap[resourceInformation.key].transform.SetParent(containerParticle.transform);
				readyStatusMapForParticle[resourceInformation.key] = true;
			};
			
			switch(ri.loadType) {
			case ResourceInformation.LoadType.IncludeBinary:
				if(false == particleMap.ContainsKey(ri.key)) {
					onReserveGameObjectInstance(ri, (GameObject)MonoBehaviour.Instantiate(Resources.Load<GameObject>(ri.prefabPath)));
					// This repeats what the reserve callback already set.
					readyStatusMapForParticle[ri.key] = true;
				}
				break;
			}
		}
		
		/// <summary>
		/// Unloads the particle by key.
		/// </summary>
		/// <param name="key">Key.</param>
		public void UnloadParticleByKey(string key) {
			UnloadParticle(ResourceInformationList.instance.Find(key));
		}
		
		/// <summary>
		/// Unloads the particle by name.
		/// </summary>
		/// <param name="name">Name.</param>
		public void UnloadParticleByName(string name) {
			UnloadParticle(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.Particle, name));
		}
		
		/// <summary>
		/// Unloads the particle.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public void UnloadParticle(ResourceInformation ri) {
			if(null == ri) { return; }
			
			// Unlike sprite sheets and raw images, particles ignore remove protection and fire no
			// completion events.
			if(particleMap.ContainsKey(ri.key)) {
				Destroy(particleMap[ri.key]);
				particleMap[ri.key] = null;
				particleMap.Remove(ri.key);
			}
			if(readyStatusMapForParticle.ContainsKey(ri.key)) {
				readyStatusMapForParticle.Remove(ri.key);
			}
		}
		
		/// <summary>
		/// Unloads the particle all.
		/// </summary>
		public void UnloadParticleAll() {
			string[] keys = new string[particleMap.Count];
			int i = 0;
			foreach(string key in particleMap.Keys) {
				keys[i++] = key;
			}
			
			foreach(string key in keys) {
				UnloadParticleByKey(key);
			}
			
			Resources.UnloadUnusedAssets();
		}
		
		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		
		
		/// <summary>
		/// Loads the anime.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="prefabName">Prefab name.</param>
		public void LoadAnime(string name, string prefabName) {
			LoadAnime(GameObject.Find(name), prefabName);
		}
		
		/// <summary>
		/// Loads the anime.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="prefabName">Prefab name.</param>
		public void LoadAnime(GameObject gameObject, string prefabName) {
			LoadAnime(gameObject, ResourceInformationList.instance.Find(ResourceInformation.ResourceType.Animation, prefabName));
		}
		
		/// <summary>
		/// Loads the anime.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="ri">Ri.</param>
		public void LoadAnime(string name, ResourceInformation ri) {
			LoadAnime(GameObject.Find(name), ri);
		}
		
		/// <summary>
		/// Loads the anime.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="ri">Ri.</param>
		public void LoadAnime(GameObject gameObject, ResourceInformation ri) {
			if(null == gameObject) { return; }
			LoadAnime(gameObject.GetComponent<Anime>(), ri);
		}
		
		/// <summary>
		/// Loads the anime on ZennoVik.Assemblies.Core.Anime.
		/// </summary>
		/// <param name="anime">Anime.</param>
		/// <param name="prefabName">Prefab name.</param>
		public void LoadAnime(ZennoVik.Assemblies.Core.Anime anime, string prefabName) {
			if(null == anime) { return; }
			LoadAnime(anime, ResourceInformationList.instance.Find(ResourceInformation.ResourceType.Animation, prefabName));
		}
		
		/// <summary>
		/// Loads the anime on ZennoVik.Assemblies.Core.Anime.
		/// </summary>
		/// <param name="anime">Anime.</param>
		/// <param name="ri">Ri.</param>
		public void LoadAnime(ZennoVik.Assemblies.Core.Anime anime, ResourceInformation ri) {
			if(null == anime) { return; }
			StartCoroutine(LoadAnimeCoroutine(anime, ri));
		}
		
		/// <summary>
		/// Loads the anime coroutine.
		/// </summary>
		/// <returns>The anime coroutine.</returns>
		/// <param name="anime">Animation.</param>
		/// <param name="ri">ResourceInformation.</param>
		private IEnumerator LoadAnimeCoroutine(ZennoVik.Assemblies.Core.Anime anime, ResourceInformation ri) {
			
			while(false == IsReadyAnime(ri)) {
				yield return null;
			}
			
			if(false == animeMap.ContainsKey(ri.key) || false == animeMap[ri.key].HasComponent<ZennoVik.Assemblies.Components.Anime>()) {
				Debug.LogError("Could not load Anime \"{0}\".".Sprintf(ri.name));
				yield break;
			}
			
			// The cached Anime component holds a SpriteStudio parts root. Each user gets a cloned
			// copy, keyed by resource name in animationMap.
			GameObject goAnime = (GameObject)MonoBehaviour.Instantiate(animeMap[ri.key].GetComponent<ZennoVik.Assemblies.Components.Anime>().goSSPartsRoot);
			goAnime.transform.SetParent(anime.transform);
			anime.animationMap[ri.name] = goAnime;
			
			anime.ssPartsRoot = goAnime.GetComponent<Script_SpriteStudio_PartsRoot>();
			// The PLAYING bit is OR-ed in so that the other status bits are kept.
			anime.ssPartsRoot.Status |= Script_SpriteStudio_PartsRoot.BitStatus.PLAYING;
			anime.ssPartsRoot.FunctionPlayEnd = new Library_SpriteStudio.FunctionCallBackPlayEnd(anime.OnAnimationAfterFinish);
			anime.ssPartsRoot.transform.localPosition = Vector3.zero;
			anime.ssPartsRoot.transform.localScale = Vector3.one;
			anime.ssPartsRoot.transform.localRotation = Quaternion.identity;
			// The clone must be registered with the draw manager of the target Anime or it will
			// not be drawn.
			anime.ssDrawManagerView.DrawEntryObject(anime.ssPartsRoot);
			
			// 初期Anime設定し、再生
			if(string.IsNullOrEmpty(anime.animationName) == false) {
				if(anime.autoPlayOnLoad) {
					anime.Play();
				} else {
					anime.Pause();
				}
			}
			
			anime.resourceInformation = ri;
			
			IncrementReferenceCounter(ri);
		}
		
		/// <summary>
		/// Determines whether is ready animes the specified animeNames.
		/// </summary>
		/// <returns><c>true</c> if is ready animes the specified animeNames; otherwise, <c>false</c>.</returns>
		/// <param name="animeNames">Anime names.</param>
		public bool IsReadyAnimes(List<string> animeNames) {
			return IsReadyAnimes(animeNames.ToArray());
		}
		
		/// <summary>
		/// Determines whether is ready animes the specified prefabNames.
		/// </summary>
		/// <returns><c>true</c> if is ready animes the specified prefabNames; otherwise, <c>false</c>.</returns>
		/// <param name="prefabNames">Prefab names.</param>
		public bool IsReadyAnimes(string[] prefabNames) {
			bool f = true;
			
			foreach(string prefabName in prefabNames) {
				if(false == IsReadyAnime(prefabName)) {
					f = false;
				}
			}
			
			return f;
		}
		
		/// <summary>
		/// Determines whether is ready anime the specified prefabName.
		/// </summary>
		/// <returns><c>true</c> if is ready anime the specified prefabName; otherwise, <c>false</c>.</returns>
		/// <param name="prefabName">Prefab name.</param>
		public bool IsReadyAnime(string prefabName) {
			if(string.IsNullOrEmpty(prefabName)) {
				return true;
			}
			
			return IsReadyAnime(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.Animation, prefabName));
		}
		
		/// <summary>
		/// Determines whether is ready anime the specified ri.
		/// </summary>
		/// <returns><c>true</c> if is ready anime the specified ri; otherwise, <c>false</c>.</returns>
		/// <param name="ri">Ri.</param>
		public bool IsReadyAnime(ResourceInformation ri) {
			if(animeMap.ContainsKey(ri.key)) {
				return true;
			}
			
			if(false == readyStatusMapForAnime.ContainsKey(ri.key)) {
				PrepareAnime(ri);
			}
			
			return readyStatusMapForAnime.ContainsKey(ri.key) && readyStatusMapForAnime[ri.key];
		}
		
		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		
		/// <summary>
		/// Prepares the animes the specified prefabNames.
		/// </summary>
		/// <param name="prefabNames">Prefab names.</param>
		public void PrepareAnimes(List<string> prefabNames) {
			PrepareAnimes(prefabNames.ToArray());
		}
		
		/// <summary>
		/// Prepares the animes the specified prefabNames.
		/// </summary>
		/// <param name="prefabNames">Prefab names.</param>
		public void PrepareAnimes(string[] prefabNames) {
			foreach(string prefabName in prefabNames) {
				PrepareAnime(prefabName);
			}
		}
		
		/// <summary>
		/// Prepares the anime the specified prefabName.
		/// </summary>
		/// <param name="prefabName">Prefab name.</param>
		public void PrepareAnime(string prefabName) {
			ResourceInformation ri = ResourceInformationList.instance.Find(ResourceInformation.ResourceType.Animation, prefabName);
			
			PrepareAnime(ri);
		}
		
		/// <summary>
		/// Prepares the anime the specified ri.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public void PrepareAnime(ResourceInformation ri) {
			if(animeMap.ContainsKey(ri.key)) {
				return;
			} else if(readyStatusMapForAnime.ContainsKey(ri.key)) {
				return;
			}
			
			readyStatusMapForAnime[ri.key] = false;
			GetOnPrepareStart(ri).OnNext(ri);
			
			OnReserveGameObjectInstanceDelegate onReserveGameObjectInstance = (ResourceInformation resourceInformation, GameObject go) => {
				animeMap[resourceInformation.key] = go;
				animeMap[resourceInformation.key].name = resourceInformation.name.Replace("/", "@");
				animeMap[resourceInformation.key].transform.SetParent(containerAnime.transform);
				
				readyStatusMapForAnime[resourceInformation.key] = true;
				GetOnPrepareFinish(resourceInformation).OnNext(resourceInformation);
			};
			
			InstantiateAnimePrefabDelegate onInstantiateAnimePrefab = (ResourceInformation resourceInformation, GameObject goSSPartsRoot) => {
				GameObject animePrefab = (GameObject)MonoBehaviour.Instantiate(Resources.Load<GameObject>(resourceInformation.prefabPath));
				ZennoVik.Assemblies.Components.Anime anime = animePrefab.GetComponent<ZennoVik.Assemblies.Components.Anime>();
				
				if(null != goSSPartsRoot) {
					anime.goSSPartsRoot = goSSPartsRoot;
				}
				
				return animePrefab;
			};
			
			switch(ri.loadType) {
			case ResourceInformation.LoadType.IncludeBinary:
				if(false == animeMap.ContainsKey(ri.key)) {
					onReserveGameObjectInstance(ri, onInstantiateAnimePrefab(ri, null));
				}
				break;
				
			// Animations support only IncludeBinary and AssetBundle. AssetArchive is not handled
			// and leaves the status false.
			case ResourceInformation.LoadType.AssetBundle:
				DownloadableAsset.OnSuccessLoadDelegate onSuccessLoadAnime = (DownloadableAsset da) => {
					onReserveGameObjectInstance(
						da.ri, 
						onInstantiateAnimePrefab(
							da.ri,
							(da.goSSAnimeMap.ContainsKey(".prefab") ? da.goSSAnimeMap[".prefab"] : null)
						)
					);
				};
				
				DownloadableAsset.OnFailureLoadDelegate onFailureLoadAnime = (DownloadableAsset da, string errorMessage) => {
					Debug.LogError("Failure to Load DownloadableAsset: [ Asset: {0}, Message: {1}]", da.ri.baseName, errorMessage);
				};
				
				DownloadableAsset.LoadByLoadType(ri, onSuccessLoadAnime, onFailureLoadAnime, false);
				break;
			}
		}
		
		/// <summary>
		/// Unloads the anime by key.
		/// </summary>
		/// <param name="key">Key.</param>
		public void UnloadAnimeByKey(string key) {
			UnloadAnime(ResourceInformationList.instance.Find(key));
		}
		
		/// <summary>
		/// Unloads the anime by name.
		/// </summary>
		/// <param name="prefabName">Prefab name.</param>
		public void UnloadAnimeByName(string prefabName) {
			UnloadAnime(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.Animation, prefabName));
		}
		
		/// <summary>
		/// Unloads the anime.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public void UnloadAnime(ResourceInformation ri) {
			if(null == ri) { return; }
			
			// Animations ignore remove protection.
			if(animeMap.ContainsKey(ri.key)) {
				// goSSPartsRoot is cleared before Destroy, so the downloaded parts root is not
				// referenced by the destroyed instance.
				if(animeMap[ri.key].HasComponent<ZennoVik.Assemblies.Components.Anime>()) {
					animeMap[ri.key].GetComponent<ZennoVik.Assemblies.Components.Anime>().goSSPartsRoot = null;
				}

				Destroy(animeMap[ri.key]);
				animeMap[ri.key] = null;
				animeMap.Remove(ri.key);
			}
			if(readyStatusMapForAnime.ContainsKey(ri.key)) {
				readyStatusMapForAnime.Remove(ri.key);
			}
			
			CompleteOnPrepareObservables(ri);
		}
		
		/// <summary>
		/// Unloads the anime all.
		/// </summary>
		public void UnloadAnimeAll() {
			string[] keys = new string[animeMap.Count];
			int i = 0;
			foreach(string key in animeMap.Keys) {
				keys[i++] = key;
			}
			
			foreach(string key in keys) {
				UnloadAnimeByKey(key);
			}
			
			Resources.UnloadUnusedAssets();
		}
		
		// ----===========**********=============**********============**********============**********============**********============**********============**********============

		/// <summary>
		/// Play the specified audioItemName, audioSourceName, removeAudioItemOnFinish, loop and volume.
		/// </summary>
		/// <param name="audioItemName">Audio item name.</param>
		/// <param name="audioSourceName">Audio source name.</param>
		/// <param name="removeAudioItemOnFinish">If set to <c>true</c> remove audio item on finish.</param>
		/// <param name="loop">If set to <c>true</c> loop.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="volume">Volume.</param>
		/// <param name="audioSourceAssembly">Audio source assembly.</param>
		public void Play(string audioItemName, string audioSourceName = null, bool removeAudioItemOnFinish = true, bool loop = false, float delay = 0f, float volume = -1, ZennoVik.Assemblies.Base audioSourceAssembly = null) {
			// By default an item plays on a source named after itself. Named sources such as "BGM"
			// are shared, so a new play replaces the one before it.
			if(string.IsNullOrEmpty(audioSourceName)) audioSourceName = audioItemName;

			// A negative volume means "not given". A per-source custom volume is used if one is
			// set; otherwise the volume stays negative and the source keeps its current volume.
			if(0 > volume) {
				if(SettingAbstract<VolumeSetting>.instance.volumeCustomMap.ContainsKey(audioSourceName)) {
					volume = SettingAbstract<VolumeSetting>.instance.volumeCustomMap[audioSourceName];
				}
			}
			
			StartCoroutine(PlayCoroutine(audioItemName, audioSourceName, removeAudioItemOnFinish, loop, delay, volume, audioSourceAssembly));
		}

		/// <summary>
		/// Play the specified audioItem on audioSourceName, removeAudioItemOnFinish, loop, delay and volume.
		/// </summary>
		/// <param name="audioItem">Audio item.</param>
		/// <param name="audioSourceName">Audio source name.</param>
		/// <param name="removeAudioItemOnFinish">If set to <c>true</c> remove audio item on finish.</param>
		/// <param name="loop">If set to <c>true</c> loop.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="volume">Volume.</param>
		/// <param name="audioSourceAssembly">Audio source assembly.</param>
		public void Play(AudioItem audioItem, string audioSourceName = null, bool removeAudioItemOnFinish = true, bool loop = false, float delay = 0f, float volume = -1, ZennoVik.Assemblies.Base audioSourceAssembly = null) {
			StartCoroutine(PlayCoroutine(audioItem.gameObject.name, audioItem, (string.IsNullOrEmpty(audioSourceName) ? audioItem.gameObject.name : audioSourceName), removeAudioItemOnFinish, loop, delay, volume, audioSourceAssembly));
		}
		
		/// <summary>
		/// Plays the BGM.
		/// </summary>
		/// <returns>The BGM.</returns>
		/// <param name="audioItemName">Audio item name.</param>
		/// <param name="removeAudioItemOnFinish">If set to <c>true</c> remove audio item on finish.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="volume">Volume.</param>
		public void PlayBGM(string audioItemName, bool removeAudioItemOnFinish = false, float delay = 0f, float volume = -1) {
			if(0 > volume) {
				volume = SettingAbstract<VolumeSetting>.instance.volumeBGM;
			}
			
			Play(audioItemName, "BGM", removeAudioItemOnFinish, true, delay, volume);
		}
		
		/// <summary>
		/// Plays the se.
		/// </summary>
		/// <returns>The se.</returns>
		/// <param name="audioItemName">Audio item name.</param>
		/// <param name="removeAudioItemOnFinish">If set to <c>true</c> remove audio item on finish.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="volume">Volume.</param>
		public void PlaySE(string audioItemName, bool removeAudioItemOnFinish = true, float delay = 0f, float volume = -1) {
			if(0 > volume) {
				volume = SettingAbstract<VolumeSetting>.instance.volumeSE;
			}
			
			Play(audioItemName, "SE", removeAudioItemOnFinish, false, delay, volume);
		}
		
		/// <summary>
		/// Plays the voice.
		/// </summary>
		/// <returns>The voice.</returns>
		/// <param name="audioItemName">Audio item name.</param>
		/// <param name="removeAudioItemOnFinish">If set to <c>true</c> remove audio item on finish.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="volume">Volume.</param>
		public void PlayVoice(string audioItemName, bool removeAudioItemOnFinish = true, float delay = 0f, float volume = -1) {
			if(0 > volume) {
				volume = SettingAbstract<VolumeSetting>.instance.volumeVoice;
			}
			
			Play(audioItemName, "Voice", removeAudioItemOnFinish, false, delay, volume);
		}
		
		/// <summary>
		/// Plays the remote.
		/// </summary>
		/// <returns>The remote.</returns>
		/// <param name="audioClipURL">Audio clip UR.</param>
		/// <param name="removeAudioItemOnFinish">If set to <c>true</c> remove audio item on finish.</param>
		/// <param name="loop">If set to <c>true</c> loop.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="volume">Volume.</param>
		public void PlayRemote(string audioClipURL, bool removeAudioItemOnFinish = true, bool loop = false, float delay = 0f, float volume = -1) {
			StartCoroutine(PlayRemoteCoroutine(audioClipURL, removeAudioItemOnFinish, loop, delay, volume));
		}
		
		/// <summary>
		/// Plays the recorded.
		/// </summary>
		/// <returns>The recorded.</returns>
		/// <param name="fileName">File name.</param>
		/// <param name="removeAudioItemOnFinish">If set to <c>true</c> remove audio item on finish.</param>
		/// <param name="loop">If set to <c>true</c> loop.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="volume">Volume.</param>
		public void PlayRecorded(string fileName, bool removeAudioItemOnFinish = false, bool loop = false, float delay = 0f, float volume = -1) {
			// Recorded audio is keyed by file name. The item is created and loaded once, and later
			// calls reuse it.
			AudioItem audioItem = null;
			if(audioItemMap.ContainsKey(fileName)) {
				audioItem = audioItemMap[fileName].GetComponent<AudioItem>();
			} else {
				// The item is registered directly, without a ResourceInformation, so no start or
				// finish events are raised for it.
				audioItem = RecordableAudioItem.CreateInstance(fileName);
				PrepareAudioItem(audioItem);
			}
			
			Play(audioItem, fileName, removeAudioItemOnFinish, loop, delay, volume);
		}

		/// <summary>
		/// Stop the specified audioSourceName and withDestroy.
		/// </summary>
		/// <param name="audioSourceName">Audio source name.</param>
		/// <param name="withDestroy">If set to <c>true</c> with destroy.</param>
		public void Stop(string audioSourceName, bool withDestroy = false) {
			// Stopping also clears the isPlaying flag on the item. withDestroy removes the source,
			// and a later play creates a new one.
			if(HasAudioSource(audioSourceName)) {
				audioSourceMap[audioSourceName].Stop();
				
				if(playingAudioItemMap.ContainsKey(audioSourceName)) {
					playingAudioItemMap[audioSourceName].isPlaying = false;
					playingAudioItemMap.Remove(audioSourceName);
				}
				
				if(withDestroy) {
					Destroy(audioSourceMap[audioSourceName].gameObject);
					audioSourceMap.Remove(audioSourceName);
				}
			}
		}

		/// <summary>
		/// Stops the BGM.
		/// </summary>
		/// <returns>The BGM.</returns>
		public void StopBGM() {
			Stop("BGM");
		}
		
		/// <summary>
		/// Stops the se.
		/// </summary>
		/// <returns>The se.</returns>
		public void StopSE() {
			Stop("SE");
		}
		
		/// <summary>
		/// Stops the voice.
		/// </summary>
		/// <returns>The voice.</returns>
		public void StopVoice() {
			Stop("Voice");
		}
		
		/// <summary>
		/// Stops the remote.
		/// </summary>
		/// <returns>The remote.</returns>
		/// <param name="audioClipURL">Audio clip UR.</param>
		public void StopRemote(string audioClipURL) {
			Stop(audioClipURL, true);
		}

		/// <summary>
		/// Determines whether the specified audioSourceName is playing.
		/// </summary>
		/// <returns><c>true</c> if is playing the specified audioSourceName; otherwise, <c>false</c>.</returns>
		/// <param name="audioSourceName">Audio source name.</param>
		public bool IsPlaying(string audioSourceName) {
			if(false == HasAudioSource(audioSourceName)) {
				return false;
			}
			
			// hasPreparePlay covers the gap before the clip starts, so a play still waiting for
			// its download already counts as playing. A source made by GetAudioSource or an
			// item's play has no entry until its clip starts.
			return (hasPreparePlay.ContainsKey(audioSourceName) && hasPreparePlay[audioSourceName]) || audioSourceMap[audioSourceName].isPlaying;
		}
		
		/// <summary>
		/// Determines whether this instance is playing bgm.
		/// </summary>
		/// <returns><c>true</c> if this instance is playing bgm; otherwise, <c>false</c>.</returns>
		public bool IsPlayingBGM() {
			return IsPlaying("BGM");
		}
		
		/// <summary>
		/// Determines whether this instance is playing se.
		/// </summary>
		/// <returns><c>true</c> if this instance is playing se; otherwise, <c>false</c>.</returns>
		public bool IsPlayingSE() {
			return IsPlaying("SE");
		}
		
		/// <summary>
		/// Determines whether this instance is playing voice.
		/// </summary>
		/// <returns><c>true</c> if this instance is playing voice; otherwise, <c>false</c>.</returns>
		public bool IsPlayingVoice() {
			return IsPlaying("Voice");
		}
		
		/// <summary>
		/// Determines whether is playing remove the specified audioClipURL.
		/// </summary>
		/// <returns><c>true</c> if this instance is playing remove the specified audioClipURL; otherwise, <c>false</c>.</returns>
		/// <param name="audioClipURL">Audio clip UR.</param>
		public bool IsPlayingRemove(string audioClipURL) {
			return IsPlaying(audioClipURL);
		}

		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		
		/// <summary>
		/// Determines whether is ready audio items the specified names.
		/// </summary>
		/// <returns><c>true</c> if is ready audio items the specified names; otherwise, <c>false</c>.</returns>
		/// <param name="names">Name list.</param>
		public bool IsReadyAudioItems(List<string> names) {
			return IsReadyAudioItems(names.ToArray());
		}
		
		/// <summary>
		/// Determines whether is ready audio items the specified names.
		/// </summary>
		/// <returns><c>true</c> if is ready audio items the specified names; otherwise, <c>false</c>.</returns>
		/// <param name="names">Name list.</param>
		public bool IsReadyAudioItems(string[] names) {
			bool f = true;
			
			foreach(string name in names) {
				if(false == IsReadyAudioItem(name)) {
					f = false;
				}
			}
			
			return f;
		}
		
		/// <summary>
		/// Determines whether is ready audio item the specified name.
		/// </summary>
		/// <returns><c>true</c> if is ready audio item the specified name; otherwise, <c>false</c>.</returns>
		/// <param name="name">Name.</param>
		public bool IsReadyAudioItem(string name) {
			if(string.IsNullOrEmpty(name)) {
				return true;
			}
			
			return IsReadyAudioItem(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.AudioItem, name));
		}
		
		/// <summary>
		/// Determines whether is ready audio item the specified ri.
		/// </summary>
		/// <returns><c>true</c> if is ready audio item the specified ri; otherwise, <c>false</c>.</returns>
		/// <param name="ri">Ri.</param>
		public bool IsReadyAudioItem(ResourceInformation ri) {
			if(audioItemMap.ContainsKey(ri.key)) {
				return true;
			}
			
			if(false == readyStatusMapForAudioItem.ContainsKey(ri.key)) {
				PrepareAudioItem(ri);
			}
			
			return readyStatusMapForAudioItem.ContainsKey(ri.key) && readyStatusMapForAudioItem[ri.key];
		}
		
		// ----===========**********=============**********============**********============**********============**********============**********============**********============
		
		/// <summary>
		/// Prepares the audio items the specified name list.
		/// </summary>
		/// <param name="nameList">Name list.</param>
		public void PrepareAudioItems(List<string> nameList) {
			PrepareAudioItems(nameList.ToArray());
		}
		
		/// <summary>
		/// Prepares the audio items the specified nameList.
		/// </summary>
		/// <param name="nameList">Name list.</param>
		public void PrepareAudioItems(string[] nameList) {
			foreach(string name in nameList) {
				PrepareAudioItem(name);
			}
		}
		
		/// <summary>
		/// Prepares the audio item the specified name.
		/// </summary>
		/// <param name="name">Name.</param>
		public void PrepareAudioItem(string name) {
			PrepareAudioItem(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.AudioItem, name));
		}
		
		/// <summary>
		/// Prepares the audio item the specified audioItem.
		/// </summary>
		/// <param name="audioItem">Audio item.</param>
		public void PrepareAudioItem(AudioItem audioItem) {
			// Keyed by the item's GameObject name instead of a ResourceInformation key.
			// RecordableAudioItem is loaded here if it has not been loaded yet.
			audioItemMap[audioItem.name] = audioItem.gameObject;
			audioItemMap[audioItem.name].transform.SetParent(containerAudioItem.transform);
			if(audioItem is RecordableAudioItem && (false == (audioItem as RecordableAudioItem).hasCompleteLoad)) {
				(audioItem as RecordableAudioItem).Load();
			}
			readyStatusMapForAudioItem[audioItem.name] = true;
		}
		
		/// <summary>
		/// Prepares the audio item the specified ri.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public void PrepareAudioItem(ResourceInformation ri) {
			// Audio items follow the same one-prepare-at-a-time rule as sprite sheets. The false
			// status marks a pending download.
			if(audioItemMap.ContainsKey(ri.key)) {
				return;
			} else if(readyStatusMapForAudioItem.ContainsKey(ri.key)) {
				return;
			}
			
			readyStatusMapForAudioItem[ri.key] = false;
			GetOnPrepareStart(ri).OnNext(ri);
			
			OnReserveGameObjectInstanceDelegate onReserveGameObjectInstance = (ResourceInformation resourceInformation, GameObject go) => {
				audioItemMap[resourceInformation.key] = go;
				audioItemMap[resourceInformation.key].name = resourceInformation.name.Replace("/", "@");
				audioItemMap[resourceInformation.key].transform.SetParent(containerAudioItem.transform);
				
				readyStatusMapForAudioItem[resourceInformation.key] = true;
				GetOnPrepareFinish(resourceInformation).OnNext(resourceInformation);
			};
			
			InstantiateAudioItemPrefabDelegate onInstantiateAudioItemPrefab = (ResourceInformation resourceInformation, AudioClip audioClip) => {
				GameObject audioItemPrefab = (GameObject)MonoBehaviour.Instantiate(Resources.Load<GameObject>(resourceInformation.prefabPath));
				AudioItem audioItem = audioItemPrefab.GetComponent<AudioItem>();
				
				if(null != audioClip) {
					audioItem.audioClip = audioClip;
				}
				
				return audioItemPrefab;
			};
			
			switch(ri.loadType) {
			case ResourceInformation.LoadType.IncludeBinary:
				if(false == audioItemMap.ContainsKey(ri.key)) {
					onReserveGameObjectInstance(ri, onInstantiateAudioItemPrefab(ri, null));
				}
				break;
				
			case ResourceInformation.LoadType.AssetArchive:
			case ResourceInformation.LoadType.AssetBundle:
				DownloadableAsset.OnSuccessLoadDelegate onSuccessLoadAudioItem = (DownloadableAsset da) => {
					onReserveGameObjectInstance(
						da.ri, 
						onInstantiateAudioItemPrefab(
							da.ri,
							(da.audioClipMap.ContainsKey(".mp3") ? da.audioClipMap[".mp3"] : null)
						)
					);
				};
				
				DownloadableAsset.OnFailureLoadDelegate onFailureLoadAudioItem = (DownloadableAsset da, string errorMessage) => {
					Debug.LogError("Failure to Load DownloadableAsset: [ Asset: {0}, Message: {1}]", da.ri.baseName, errorMessage);
				};
				
				DownloadableAsset.LoadByLoadType(ri, onSuccessLoadAudioItem, onFailureLoadAudioItem, false);
				break;
			}
		}
		
		/// <summary>
		/// Unloads the audio clip BGM.
		/// </summary>
		/// <param name="audioItemName">Audio item name.</param>
		public void UnloadAudioClipBGM(string audioItemName) {
			UnloadAudioClipByName(audioItemName);
		}
		
		/// <summary>
		/// Unloads the audio clip SE.
		/// </summary>
		/// <param name="audioItemName">Audio item name.</param>
		public void UnloadAudioClipSE(string audioItemName) {
			UnloadAudioClipByName(audioItemName);
		}
		
		/// <summary>
		/// Unloads the audio clip voice.
		/// </summary>
		/// <param name="audioItemName">Audio item name.</param>
		public void UnloadAudioClipVoice(string audioItemName) {
			UnloadAudioClipByName(audioItemName);
		}
		
		/// <summary>
		/// Unloads the audio clip by key.
		/// </summary>
		/// <param name="key">Key.</param>
		public void UnloadAudioClipByKey(string key) {
			// Keys that are not in the resource list, such as remote URLs or recorded file names,
			// are skipped. Those items stay in audioItemMap.
			if(ResourceInformationList.instance.Exists(key)) {
				UnloadAudioClip(ResourceInformationList.instance.Find(key));
			}
		}
		
		/// <summary>
		/// Unloads the audio clip by name.
		/// </summary>
		/// <param name="name">Name.</param>
		public void UnloadAudioClipByName(string name) {
			UnloadAudioClip(ResourceInformationList.instance.Find(ResourceInformation.ResourceType.AudioItem, name));
		}
		
		/// <summary>
		/// Unloads the audio clip.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public void UnloadAudioClip(ResourceInformation ri) {
			if(null == ri) { return; }
			
			if(readyStatusMapForAudioItem.ContainsKey(ri.key)) {
				readyStatusMapForAudioItem.Remove(ri.key);
			}
			
			if(audioItemMap.ContainsKey(ri.key)) {
				// An item still assigned to any source in playingAudioItemMap is not destroyed.
				// Its ready status has already been removed above, however.
				foreach(KeyValuePair<string, AudioItem> ai in playingAudioItemMap) {
					if(null != ai.Value && ai.Value.gameObject == audioItemMap[ri.key]) return;
				}

				Destroy(audioItemMap[ri.key]);
				audioItemMap[ri.key] = null;
				audioItemMap.Remove(ri.key);
				
				CompleteOnPrepareObservables(ri);
			}
		}
		
		/// <summary>
		/// Unloads the audio clip all.
		/// </summary>
		public void UnloadAudioClipAll() {
			string[] keys = new string[audioItemMap.Count];
			int i = 0;
			foreach(string key in audioItemMap.Keys) {
				keys[i++] = key;
			}
			
			foreach(string key in keys) {
				UnloadAudioClipByKey(key);
			}
			
			Resources.UnloadUnusedAssets();
		}
		
		/// <summary>
		/// Unloads the unused audio source.
		/// <param name="force">If set, Unload UnusedAudioSource force.</param>
		/// </summary>
		public void UnloadUnusedAudioSource(bool force = false) {
			List<string> removeTargets = new List<string>();

			// BGM, SE and Voice are kept unless force is set. Other sources are removed once they
			// have finished and are not looping.
			List<string> specialAudioSources = new List<string>(){ "BGM", "SE", "Voice" };
			
			// ユーザ指定AudioSourceの削除対象(音再生が完了しており、ループ設定がないもの)を抽出
			foreach(string name in audioSourceMap.Keys) {
				if(false == force && specialAudioSources.Contains(name)) {
					continue;
				}
				
				// force removes every source, including ones that are still playing.
				if(force || (false == audioSourceMap[name].isPlaying && false == audioSourceMap[name].loop)) {
					removeTargets.Add(name);
				}
			}
			
			// 抽出された削除対象を基にAudioSourceを削除
			foreach(string targetName in removeTargets) {
				Stop(targetName, true);
			}
		}

		/// <summary>
		/// Gets the audio source.
		/// </summary>
		/// <returns>The audio source.</returns>
		/// <param name="audioSourceName">Audio source name.</param>
		/// <param name="createIfNotExists">If set to <c>true</c> create if not exists.</param>
		public AudioSource GetAudioSource(string audioSourceName, bool createIfNotExists = false) {
			if(false == HasAudioSource(audioSourceName)) {
				if(createIfNotExists) {
					audioSourceMap[audioSourceName] = GetComponentAudioSource(audioSourceName);
					
					return audioSourceMap[audioSourceName];
				}
				return null;
			}
			
			return audioSourceMap[audioSourceName];
		}

		/// <summary>
		/// Play coroutine by AudioSource.
		/// </summary>
		/// <param name="key">key.</param>
		/// <param name="audioItem">AudioItem.</param>
		/// <param name="audioSourceName">AudioSource name.</param>
		/// <param name="removeAudioItemOnFinish">If set, remove AudioItem on finish.</param>
		/// <param name="loop">If set, loop.</param>
		/// <param name="delay">delay.</param>
		/// <param name="volume">Volume.</param>
		/// <param name="audioSourceAssembly">AudioSource attached ZennoVik.Assemblies.Base.</param>
		private IEnumerator PlayCoroutine(string key, AudioItem audioItem, string audioSourceName, bool removeAudioItemOnFinish, bool loop, float delay, float volume, ZennoVik.Assemblies.Base audioSourceAssembly) {
			// Waits until the clip has been assigned. For recorded or remote items this may take
			// several frames, and it never ends if no clip arrives.
			while(null == audioItem.audioClip) {
				yield return null;
			}
			
			// 存在しない場合はAudioSourceを生成する
			AudioSource audioSource;
			// An audioSourceAssembly plays on its own GameObject's AudioSource and is not stored
			// in audioSourceMap.
			if(null != audioSourceAssembly) {
				audioSource = audioSourceAssembly.gameObject.AddComponentOnce<AudioSource>();
			} else if(!string.IsNullOrEmpty(audioSourceName)) {
				// This reuses the existing named source or creates one. Either way the map entry
				// is refreshed.
				audioSourceMap[audioSourceName] = GetComponentAudioSource(audioSourceName);
				audioSource = audioSourceMap[audioSourceName];
			} else {
				throw new ZennoVikException("Could not determinate AudioSource.");
			}

			// Counts plays of this item that overlap. The item is destroyed only when the last
			// play ends.
			audioItem.counterParallelPlay += 1;

			if(delay != 0) {
				yield return new WaitForSeconds(delay);
			}

			/// 既に再生中の場合は停止する。
			if(audioSource.isPlaying) {
				// A source that is still playing is stopped after the delay, so the newest request
				// wins on a shared source.
				Stop(audioSourceName);
			}
			
			// The old clip is detached before the new one is assigned.
			if(null != audioSource.clip) {
				audioSource.clip = null;
			}
			
			/// AudioSource設定して再生。
			audioSource.clip = audioItem.audioClip;
			audioSource.loop = loop;
			// A negative volume leaves the source at its current volume.
			if(0 <= volume) audioSource.volume = volume;
			audioSource.Play();

			audioItem.isPlaying = true;

			playingAudioItemMap[audioSourceName] = audioItem;

			// Clears the pending flag set by the name-based and remote callers. The shown code has
			// no other path that clears it.
			hasPreparePlay[audioSourceName] = false;
			
			if(null == audioItem || null == audioItem.audioClip) {
				yield break;
			}

			/// ループ設定無しの場合は音の長さ分だけ待ち、（指定されていれば）AudioItemをDestroyする。
			if(false == loop) {
				yield return new WaitForSeconds(audioItem.audioClip.length);
				
				audioItem.isPlaying = false;

				audioItem.counterParallelPlay -= 1;

				if(removeAudioItemOnFinish && audioItemMap.ContainsKey(key)) {
					// Destroys the item only when no other overlapping play of it remains. For
					// example, with two overlapping plays, the first to finish brings the counter
					// from 2 to 1 and keeps the item; the second brings it to 0 and destroys it.
					if(0 >= audioItem.counterParallelPlay) {
						Destroy(audioItemMap[key]);
						audioItemMap[key] = null;
						audioItemMap.Remove(key);

						if(null != audioSource && audioSource.clip == audioItem.audioClip) {
							audioSource.clip = null;
						}
					}
				}
				
				// The ready status is removed for every play that was not looping. The next
				// request for this item triggers a fresh prepare if it was destroyed.
				if(readyStatusMapForAudioItem.ContainsKey(key)) {
					readyStatusMapForAudioItem.Remove(key);
				}
			}
			
			/// AudioSourceを削除
			UnloadUnusedAudioSource();
		}

		/// <summary>
		/// Play coroutine by AudioSource's name.
		/// </summary>
		/// <param name="audioItemName">AudioItem name.</param>
		/// <param name="audioSourceName">AudioSource name.</param>
		/// <param name="removeAudioItemOnFinish">If set, remove AudioItem on finish.</param>
		/// <param name="loop">If set, loop.</param>
		/// <param name="delay">delay.</param>
		/// <param name="volume">Volume.</param>
		/// <param name="audioSourceAssembly">AudioSource attached ZennoVik.Assemblies.Base.</param>
		private IEnumerator PlayCoroutine(string audioItemName, string audioSourceName, bool removeAudioItemOnFinish, bool loop, float delay, float volume, ZennoVik.Assemblies.Base audioSourceAssembly) {
			ResourceInformation ri = ResourceInformationList.instance.Find(ResourceInformation.ResourceType.AudioItem, audioItemName);
			// Marks the source as busy before the item may still be downloading, so IsPlaying
			// reports true during the wait.
			hasPreparePlay[audioSourceName] = true;
			
			while(false == IsReadyAudioItem(audioItemName)) {
				yield return new WaitForSeconds(0.01f);
			}
			
			// Looked up by ri.key because the item was stored under that key when it was prepared.
			AudioItem audioItem = audioItemMap[ri.key].GetComponent<AudioItem>();
			
			yield return StartCoroutine(PlayCoroutine(ri.key, audioItem, audioSourceName, removeAudioItemOnFinish, loop, delay, volume, audioSourceAssembly));
		}

		/// <summary>
		/// Play remote coroutine.
		/// </summary>
		/// <param name="audioClipURL">Audio clip URL.</param>
		/// <param name="removeAudioItemOnFinish">If set, remove AudioItem on finish.</param>
		/// <param name="loop">If set, loop.</param>
		/// <param name="delay">delay.</param>
		/// <param name="volume">Volume.</param>
		private IEnumerator PlayRemoteCoroutine(string audioClipURL, bool removeAudioItemOnFinish, bool loop, float delay, float volume) {
			string key = audioClipURL;
			// The URL serves as the item key, the source name and the GameObject name. StopRemote
			// and IsPlayingRemove take the same URL.
			hasPreparePlay[key] = true;
			
			using(WWW www = new WWW(audioClipURL)) {
				yield return www;
				
				GameObject go = new GameObject(key);
				AudioItem audioItem = go.AddComponent<AudioItem>();
				audioItem.audioClip = www.audioClip;
				// The counter is already raised here, and PlayCoroutine raises it again. After one
				// play that is not looping it ends at 1, so removeAudioItemOnFinish does not
				// destroy this item.
				audioItem.counterParallelPlay += 1;
				audioItemMap[key] = go;
				audioItemMap[key].name = key.Replace("/", "@");
				audioItemMap[key].transform.SetParent(containerAudioItem.transform);
				readyStatusMapForAudioItem[key] = true;
				
				yield return StartCoroutine(PlayCoroutine(key, audioItem, key, removeAudioItemOnFinish, loop, delay, volume, null));
			}
		}
		
		/// <summary>
		/// Gets the AudioSource component with create.
		/// </summary>
		/// <param name="audioSourceName">AudioSource name.</param>
		/// <returns>The component audio source.</returns>
		private AudioSource GetComponentAudioSource(string audioSourceName) {
			AudioSource audioSource;
			
			if(HasAudioSource(audioSourceName)) {
				audioSource = audioSourceMap[audioSourceName].GetComponent<AudioSource>();
			} else {
				GameObject go = new GameObject(audioSourceName);
				audioSource = go.AddComponent<AudioSource>();
				
				go.transform.SetParent(containerAudioSource.transform);
				
				// Routes a new source to the mixer group found under "Master/<name>" when the
				// default mixer has one.
				if(null != audioMixerGroup && null != audioMixerGroup.audioMixer.FindMatchingGroups("Master/{0}".Sprintf(audioSourceName)) && 0 < audioMixerGroup.audioMixer.FindMatchingGroups("Master/{0}".Sprintf(audioSourceName)).Length) {
					UnityEngine.Audio.AudioMixerGroup[] amg = audioMixerGroup.audioMixer.FindMatchingGroups(audioSourceName);
					audioSource.outputAudioMixerGroup = amg[0];
				}
			}
			
			// The BGM source is always set to loop when it is fetched, and the play call then sets
			// loop again.
			if("BGM" == audioSourceName) {
				audioSource.loop = true;
			}
			
			return audioSource;
		}
		
		/// <summary>
		/// Determines whether has the AudioSource the specified audioSourceName.
		/// </summary>
		/// <returns><c>true</c> if has the AudioSource the specified audioSourceName; otherwise, <c>false</c>.</returns>
		/// <param name="audioSourceName">AudioSource name.</param>
		private bool HasAudioSource(string audioSourceName) {
			// A destroyed AudioSource compares equal to null in Unity, so a stale entry counts as
			// missing.
			return (audioSourceMap.ContainsKey(audioSourceName) && null != audioSourceMap[audioSourceName]);
		}
		
		/// <summary>
		/// Increments the reference counter.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public void IncrementReferenceCounter(ResourceInformation ri) {
			if(null == ri) { return; }
			
			if(null == referenceCounterMap) {
				referenceCounterMap = new Dictionary<ResourceInformation, int>();
			}
			
			// The first use starts the count at 0 before it is incremented, giving 1.
			if(false == referenceCounterMap.ContainsKey(ri)) {
				referenceCounterMap[ri] = 0;
			}
			
			referenceCounterMap[ri] ++;
		}

		/// <summary>
		/// Decrements the reference counter.
		/// </summary>
		/// <param name="ri">Ri.</param>
		public void DecrementReferenceCounter(ResourceInformation ri) {
			if(null == ri) { return; }
			
			if(null == referenceCounterMap) {
				referenceCounterMap = new Dictionary<ResourceInformation, int>();
			}
			
			// Decrementing a resource that was never counted is ignored, so the count cannot start
			// below zero.
			if(false == referenceCounterMap.ContainsKey(ri)) { return; }
			
			referenceCounterMap[ri] --;
			
			// When the count reaches 0 the resource is unloaded and its entry removed, so the next
			// load counts from 1 again. Audio items are not reference-counted.
			if(0 >= referenceCounterMap[ri]) {
				switch(ri.resourceType) {
				case ResourceInformation.ResourceType.SpriteSheet:
					UnloadSpriteSheet(ri);
					break;
					
				case ResourceInformation.ResourceType.RawImage:
					UnloadRawImage(ri);
					break;
					
				case ResourceInformation.ResourceType.Particle:
					UnloadParticle(ri);
					break;

				case ResourceInformation.ResourceType.Animation:
					UnloadAnime(ri);
					break;
				}

				referenceCounterMap.Remove(ri);
			}
		}

		/// <summary>
		/// Unloads the unused resources.
		/// </summary>
		public void UnloadUnusedResources() {
			List<ResourceInformation> removeList = new List<ResourceInformation>();
			
			foreach(KeyValuePair<ResourceInformation, int> entry in referenceCounterMap) {
				if(0 >= entry.Value) {
					// Protected entries with a count of zero stay in referenceCounterMap and are
					// checked again on each later call.
					if(false == removeProtectionMap.ContainsKey(entry.Key) || false == removeProtectionMap[entry.Key]) {
						switch(entry.Key.resourceType) {
						case ResourceInformation.ResourceType.SpriteSheet:
							UnloadSpriteSheet(entry.Key);
							break;
							
						case ResourceInformation.ResourceType.RawImage:
							UnloadRawImage(entry.Key);
							break;
							
						case ResourceInformation.ResourceType.Particle:
							UnloadParticle(entry.Key);
							break;

						case ResourceInformation.ResourceType.Animation:
							UnloadAnime(entry.Key);
							break;
						}
						
						// Entries are removed after the loop, because referenceCounterMap cannot
						// change while it is being enumerated.
						removeList.Add(entry.Key);
					}
				}
			}
			
			foreach(ResourceInformation ri in removeList) {
				referenceCounterMap.Remove(ri);
			}
			
			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Clear this instance.
		/// </summary>
		public void Clear() {
			// Unload*All honors remove protection for sprite sheets and raw images only. Protected
			// ones survive Clear.
			UnloadSpriteSheetAll();
			UnloadRawImageAll();
			UnloadAudioClipAll();
			UnloadAnimeAll();
			UnloadParticleAll();
		}
		
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		public override void OnDestroy() {
			base.OnDestroy();
			
			Clear();
			// Clear leaves audio sources alone. On destroy they are all removed with force,
			// including BGM, SE and Voice.
			UnloadUnusedAudioSource(true);
		}
	}
}
