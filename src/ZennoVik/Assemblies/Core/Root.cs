/*
 * Root acts as the scene's top-level UI host as a Unity component. Awake registers it as the
 * static currentRoot and makes sure a persistent AudioListener and EventSystem exist. Prepare
 * queues steps that create and cache the root panel and attach a CanvasResizer. Containers are
 * created and destroyed by type through coroutines, and containerMap tracks them by the type's
 * full name. Every show, hide and toggle coroutine runs the same kinds of optional hooks: "on"
 * delegates return seconds to wait, "wait" delegates are polled each frame while they return true,
 * and Volatile variants are cleared after one pass. A toggle hides one container, can unload
 * cached resources, then shows another, and isToggling makes sure only one toggle runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Screen = UnityEngine.Screen;

using ZennoVik.Assemblies;
using ZennoVik.Libraries;
using ZennoVik.Utilities;
using ZennoVik.UI;
using ZennoVik.UnityEngineExtensions.EventSystems;
using ZennoVik.Assemblies.Components;

namespace ZennoVik.Assemblies.Core {
	/// <summary>
	/// Subclasses supply the canvas reference resolution by overriding
	/// DeterminateReferenceResolution, which returns zero here.
	/// </summary>
	public class Root : Base {
		/// <summary>
		/// Set true when ToggleContainerCoroutine starts and false only after its last after-toggle
		/// hook; a toggle requested in between is dropped, not queued.
		/// </summary>
		private bool _isToggling = false;
		public bool isToggling {
			get {
				return _isToggling;
			}
		}
		/// <summary>
		/// Assigned in Awake, so the Root that woke most recently is the one held here.
		/// </summary>
		private static Root _currentRoot;
		public static Root currentRoot {
			get {
				return _currentRoot;
			}
			set {
				if (_currentRoot != value) {
					_currentRoot = value;
				}
			}
		}

		private Panel _rootPanel;
		public Panel rootPanel {
			get {
				return _rootPanel;
			}
		}

		/// <summary>
		/// Keys are System.Type.FullName; an entry exists from when ShowContainerCoroutine
		/// instantiates a container until HideContainerCoroutine destroys it.
		/// </summary>
		private Dictionary<string, Container> _containerMap = new Dictionary<string, Container>();
		public Dictionary<string, Container> containerMap {
			get {
				return _containerMap;
			}
			set {
				if (_containerMap != value) {
					_containerMap = value;
				}
			}
		}

		/// <summary>
		/// The instance only comes from the lazy getter on first read; the private setter does
		/// nothing.
		/// </summary>
		private KeyEventManager _keyEventManager;
		public KeyEventManager keyEventManager {
			get {
				if (null == _keyEventManager) {
					_keyEventManager = new KeyEventManager();
				}
				return _keyEventManager;
			}
			private set {
			}
		}

		private CanvasResizer _canvasResizer;
		public CanvasResizer canvasResizer {
			get {
				return _canvasResizer;
			}
			set {
				if (_canvasResizer != value) {
					_canvasResizer = value;
				}
			}
		}

		private RectRaycaster _rectRaycaster;
		public RectRaycaster rectRaycaster {
			get {
				if (null == _rectRaycaster) {
					// Created on first access on the 2D camera's object, so camera2D must already
					// resolve to a Camera at that point.
					_rectRaycaster = camera2D.gameObject.AddComponentOnce<Components.RectRaycaster>();
				}
				return _rectRaycaster;
			}
			set {
				if (_rectRaycaster != value) {
					_rectRaycaster = value;
				}
			}
		}


		private RectSelector _rectSelector;
		public RectSelector rectSelector {
			get {
				if (null == _rectSelector) {
					_rectSelector = camera2D.gameObject.AddComponentOnce<Components.RectSelector>();
				}
				return _rectSelector;
			}
			set {
				if (_rectSelector != value) {
					_rectSelector = value;
				}
			}
		}

		/// <summary>
		/// Reads the canvas RectTransform's sizeDelta; stays Vector2.zero until Prepare's last step
		/// has set canvasResizer and its canvas carries a RectTransform.
		/// </summary>
		public Vector2 screenDimension {
			get {
				if (null != canvasResizer && null != canvasResizer.goCanvas && canvasResizer.goCanvas.HasComponent<RectTransform>()) {
					RectTransform rectTransform = canvasResizer.goCanvas.GetComponent<RectTransform>();
					return rectTransform.sizeDelta;
				}
				return Vector2.zero;
			}
		}

		public float aspectRatio {
			get {
				// The long side is divided by the short side, so orientation doesn't matter:
				// 1080x1920 and 1920x1080 both give about 1.78. A zero side returns 0 and avoids
				// the division.
				if (0 == Mathf.Min(screenDimension.x, screenDimension.y)) {
					return 0;
				}
				return Mathf.Max(screenDimension.x, screenDimension.y) / Mathf.Min(screenDimension.x, screenDimension.y);
			}
		}

		public bool isSimilarTablet {
			get {
				// Below 1.5 counts as tablet-like: 2048x1536 gives 1.33 and is true, 1920x1080
				// gives 1.78 and is false. A zero ratio, before the canvas is sized, also yields
				// true.
				return 1.5f > aspectRatio;
			}
		}

		private ScreenOrientation _screenOrientation;
		public ScreenOrientation screenOrientation {
			get {
				return _screenOrientation;
			}
			set {
				if (_screenOrientation != value) {
					_screenOrientation = value;
				}
			}
		}

		private Camera _camera2D;
		public Camera camera2D {
			get {
				// Searches the children for an object named "Camera" that holds a Camera and
				// caches it; the search repeats on every read until one is found.
				if (null == _camera2D && null != GameObjectExtension.FindGameObjectInChildren(gameObject, "Camera") && null != GameObjectExtension.FindGameObjectInChildren(gameObject, "Camera").GetComponent<Camera>()) {
					_camera2D = GameObjectExtension.FindGameObjectInChildren(gameObject, "Camera").GetComponent<Camera>();
				}
				return _camera2D;
			}
		}

		private Camera _camera3D;
		public Camera camera3D {
			get {
				if (null == _camera3D && null != GameObjectExtension.FindGameObjectInChildren(gameObject, "Camera") && null != GameObjectExtension.FindGameObjectInChildren(gameObject, "Camera").GetComponent<Camera>()) {
					_camera3D = GameObjectExtension.FindGameObjectInChildren(gameObject, "Camera").GetComponent<Camera>();
				}
				return _camera3D;
			}
		}

		/// <summary>
		/// currentRoot is set only after the audio listener, event system and static application
		/// fields are in place.
		/// </summary>
		public override void Awake() {
			base.Awake();
			InitializeAudioListener();
			InitializeEventSystem();
			ZennoVik.Utilities.Application.InitializeStaticField();
			currentRoot = this;
			QualitySettings.vSyncCount = 1;
			UnityEngine.Application.targetFrameRate = 60;
		}

		/// <summary>
		/// Conditional, so calls to it compile only for Windows standalone builds. It fits the
		/// reference aspect inside the screen. Example: reference 1920x1080 (1.78) on a 1920x1200
		/// screen (1.6) takes the first branch and sets 1920x1080 fullscreen. A 2560x1080 screen
		/// (2.37) takes the second branch and gives 1920x1080.
		/// </summary>
		[System.Diagnostics.Conditional("UNITY_STANDALONE_WIN")]
		private void ResizeScreenResolution() {
			Vector2 windowRatio = DeterminateReferenceResolution();
			Vector2 screenRatio = new Vector2(Screen.width, Screen.height);
			float windowAspect = windowRatio.x / windowRatio.y;
			float screenAspect = screenRatio.x / screenRatio.y;
			if (screenAspect <= windowAspect) {
				Screen.SetResolution((int)screenRatio.x, (int)(screenRatio.x / windowAspect), true);
			} else {
				Screen.SetResolution((int)(screenRatio.y * windowAspect), (int)screenRatio.y, true);
			}
		}

		/// <summary>
		/// Removes the stored fullscreen and resolution PlayerPrefs keys. Save writes the deletion
		/// to disk at once instead of waiting for a normal save. Compiled only for Windows
		/// standalone.
		/// </summary>
		[System.Diagnostics.Conditional("UNITY_STANDALONE_WIN")]
		private void ResetCachedScreenResolution() {
			PlayerPrefs.DeleteKey("Screenmanager Is Fullscreen mode");
			PlayerPrefs.DeleteKey("Screenmanager Resolution Width");
			PlayerPrefs.DeleteKey("Screenmanager Resolution Height");
			PlayerPrefs.Save();
		}

		public void OnApplicationQuit() {
			;
		}

		/// <summary>
		/// Appends four boolean steps to onPrepareDelegateList in this order: create the root
		/// panel, then find the "Canvas" child with a Panel and cache it (false while it is
		/// missing), then report whether that panel has performed, then attach the CanvasResizer.
		/// </summary>
		public override void Prepare() {
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				Panel.CreateRootPanel(this);
				return true;
			});
			onPrepareDelegateList.Add(() => {
				if (null == GameObjectExtension.FindGameObjectInChildren(gameObject, "Canvas") || ! GameObjectExtension.FindGameObjectInChildren(gameObject, "Canvas").HasComponent<Panel>()) {
					return false;
				}
				_rootPanel = GameObjectExtension.FindGameObjectInChildren(gameObject, "Canvas").GetComponent<Panel>();
				return true;
			});
			// rootPanel is only assigned by the step before, so this step depends on running after
			// it.
			onPrepareDelegateList.Add(() => { return rootPanel.performed; });
			onPrepareDelegateList.Add(() => {
				if (null == canvasResizer) {
					// overrideReferenceResolution comes from the virtual
					// DeterminateReferenceResolution, so the canvas scaling follows what a
					// subclass returns.
					canvasResizer = gameObject.AddComponentOnce<CanvasResizer>((x) => {
						x.overrideReferenceResolution = DeterminateReferenceResolution();
					});
				}
				return true;
			});
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());

			yield break;
		}

		/// <summary>
		/// Persistent hooks stay until reassigned. Each Volatile hook is set to null once the
		/// pipeline passes its stage, even when it was already null, so it affects a single show,
		/// hide or toggle.
		/// </summary>
		[HideInInspector]
		public OnChangeContainerDelegate onBeforeShowContainerDelegate;
		[HideInInspector]
		public OnChangeContainerDelegate onAfterShowContainerDelegate;
		[HideInInspector]
		public OnChangeContainerDelegate onBeforeHideContainerDelegate;
		[HideInInspector]
		public OnChangeContainerDelegate onAfterHideContainerDelegate;
		[HideInInspector]
		public OnChangeContainerDelegate onBeforeToggleContainerDelegate;
		[HideInInspector]
		public OnChangeContainerDelegate onAfterToggleContainerDelegate;
		[HideInInspector]
		public OnChangeContainerDelegate onBeforeShowContainerVolatileDelegate;
		[HideInInspector]
		public OnChangeContainerDelegate onAfterShowContainerVolatileDelegate;
		[HideInInspector]
		public OnChangeContainerDelegate onBeforeHideContainerVolatileDelegate;
		[HideInInspector]
		public OnChangeContainerDelegate onAfterHideContainerVolatileDelegate;
		[HideInInspector]
		public OnChangeContainerDelegate onBeforeToggleContainerVolatileDelegate;
		[HideInInspector]
		public OnChangeContainerDelegate onAfterToggleContainerVolatileDelegate;
		/// <summary>
		/// The float is a delay in seconds; the coroutine yields WaitForSeconds with it before
		/// moving on.
		/// </summary>
		public delegate float OnChangeContainerDelegate();

		[HideInInspector]
		public WaitChangeContainerDelegate waitBeforeShowContainerDelegate;
		[HideInInspector]
		public WaitChangeContainerDelegate waitAfterShowContainerDelegate;
		[HideInInspector]
		public WaitChangeContainerDelegate waitBeforeHideContainerDelegate;
		[HideInInspector]
		public WaitChangeContainerDelegate waitAfterHideContainerDelegate;
		[HideInInspector]
		public WaitChangeContainerDelegate waitBeforeToggleContainerDelegate;
		[HideInInspector]
		public WaitChangeContainerDelegate waitAfterToggleContainerDelegate;
		[HideInInspector]
		public WaitChangeContainerDelegate waitBeforeShowContainerVolatileDelegate;
		[HideInInspector]
		public WaitChangeContainerDelegate waitAfterShowContainerVolatileDelegate;
		[HideInInspector]
		public WaitChangeContainerDelegate waitBeforeHideContainerVolatileDelegate;
		[HideInInspector]
		public WaitChangeContainerDelegate waitAfterHideContainerVolatileDelegate;
		[HideInInspector]
		public WaitChangeContainerDelegate waitBeforeToggleContainerVolatileDelegate;
		[HideInInspector]
		public WaitChangeContainerDelegate waitAfterToggleContainerVolatileDelegate;
		/// <summary>
		/// Polled once per frame (yield return 0 resumes next frame) and holds the pipeline while
		/// it returns true.
		/// </summary>
		public delegate bool WaitChangeContainerDelegate();

		/// <summary>
		/// Returns null for a type that isn't currently shown, and also when the stored instance is
		/// not a T, because of the as cast.
		/// </summary>
		public T GetContainer<T>() where T : Container {
			return GetContainer(typeof(T)) as T;
		}

		public Container GetContainer(System.Type t) {
			string containerName = t.FullName;
			if (! containerMap.ContainsKey(containerName)) {
				return null;
			}
			return containerMap[containerName];
		}

		/// <summary>
		/// Starts the coroutine and returns before the container exists; use onInstantiated to act
		/// on the instance.
		/// </summary>
		public void ShowContainer(System.Type t, System.Action<Container> onInstantiated = null) {
			StartCoroutine(ShowContainerCoroutine<Container>(t, onInstantiated));
		}

		public void ShowContainer<T>(System.Action<T> onInstantiated = null) where T : Container {
			StartCoroutine(ShowContainerCoroutine<T>(typeof(T), onInstantiated));
		}

		/// <summary>
		/// Order: before-delays (persistent, then volatile), before-waits, instantiation, callback,
		/// after-waits (volatile, then persistent), after-delays (volatile, then persistent). A
		/// type already in containerMap is not instantiated again, but the callback still receives
		/// the existing instance.
		/// </summary>
		private IEnumerator ShowContainerCoroutine<T>(System.Type t, System.Action<T> onInstantiated = null) where T : Container {
			if (null != onBeforeShowContainerDelegate) {
				yield return new WaitForSeconds(onBeforeShowContainerDelegate.Invoke());
			}
			if (null != onBeforeShowContainerVolatileDelegate) {
				yield return new WaitForSeconds(onBeforeShowContainerVolatileDelegate.Invoke());
			}
			onBeforeShowContainerVolatileDelegate = null;
			while (null != waitBeforeShowContainerDelegate && waitBeforeShowContainerDelegate.Invoke()) {
				yield return 0;
			}
			while (null != waitBeforeShowContainerVolatileDelegate && waitBeforeShowContainerVolatileDelegate.Invoke()) {
				yield return 0;
			}
			waitBeforeShowContainerVolatileDelegate = null;
			string containerName = t.FullName;
			if (!containerMap.ContainsKey(containerName)) {
				containerMap[containerName] = Instantiate<T>(t, null, null) as Container;
			}
			if (null != onInstantiated) {
				onInstantiated((T)containerMap[containerName]);
			}
			while (null != waitAfterShowContainerVolatileDelegate && waitAfterShowContainerVolatileDelegate.Invoke()) {
				yield return 0;
			}
			waitAfterShowContainerVolatileDelegate = null;
			while (null != waitAfterShowContainerDelegate && waitAfterShowContainerDelegate.Invoke()) {
				yield return 0;
			}
			if (null != onAfterShowContainerVolatileDelegate) {
				yield return new WaitForSeconds(onAfterShowContainerVolatileDelegate.Invoke());
			}
			onAfterShowContainerVolatileDelegate = null;
			if (null != onAfterShowContainerDelegate) {
				yield return new WaitForSeconds(onAfterShowContainerDelegate.Invoke());
			}
			yield break;
		}

		public void HideContainer<T>() where T : Container {
			StartCoroutine(HideContainerCoroutine(typeof(T)));
		}

		public void HideContainer(System.Type t) {
			StartCoroutine(HideContainerCoroutine(t));
		}

		/// <summary>
		/// Runs hooks like the show pipeline, but the after-delays run persistent first, then
		/// volatile. Hiding a type that isn't in containerMap skips straight from the before hooks
		/// to the after hooks.
		/// </summary>
		private IEnumerator HideContainerCoroutine(System.Type t) {
			if (null != onBeforeHideContainerDelegate) {
				yield return new WaitForSeconds(onBeforeHideContainerDelegate.Invoke());
			}
			if (null != onBeforeHideContainerVolatileDelegate) {
				yield return new WaitForSeconds(onBeforeHideContainerVolatileDelegate.Invoke());
			}
			onBeforeHideContainerVolatileDelegate = null;
			while (null != waitBeforeHideContainerDelegate && waitBeforeHideContainerDelegate.Invoke()) {
				yield return 0;
			}
			while (null != waitBeforeHideContainerVolatileDelegate && waitBeforeHideContainerVolatileDelegate.Invoke()) {
				yield return 0;
			}
			waitBeforeHideContainerVolatileDelegate = null;
			string containerName = t.FullName;
			if (containerMap.ContainsKey(containerName)) {
				// GetComponentsInChildren includes inactive objects only if asked; here only
				// active Base components under the container are found and their objects
				// destroyed.
				Base[] instantiatedContainerList = containerMap[containerName].GetComponentsInChildren<Base>();
				for (int i = 0; i < instantiatedContainerList.Length; ++i) {
					Destroy(instantiatedContainerList[i].gameObject);
				}
				Destroy(containerMap[containerName].gameObject);
				// The entry is removed immediately, although Unity destroys the objects only at
				// the end of the frame, so GetContainer already returns null for the type.
				containerMap.Remove(containerName);
			}
			while (null != waitAfterHideContainerDelegate && waitAfterHideContainerDelegate.Invoke()) {
				yield return 0;
			}
			while (null != waitAfterHideContainerVolatileDelegate && waitAfterHideContainerVolatileDelegate.Invoke()) {
				yield return 0;
			}
			waitAfterHideContainerVolatileDelegate = null;
			if (null != onAfterHideContainerDelegate) {
				yield return new WaitForSeconds(onAfterHideContainerDelegate.Invoke());
			}
			if (null != onAfterHideContainerVolatileDelegate) {
				yield return new WaitForSeconds(onAfterHideContainerVolatileDelegate.Invoke());
			}
			onAfterHideContainerVolatileDelegate = null;
			yield break;
		}

		public void ToggleContainer(System.Type tShow, System.Type tHide, System.Action<Container> onInstantiated = null, bool removeImageOnToggle = true, bool waitForCompletePerform = true) {
			ToggleContainer<Container>(tShow, tHide, onInstantiated, removeImageOnToggle, waitForCompletePerform);
		}

		public void ToggleContainer<T>(System.Type tShow, System.Type tHide, System.Action<T> onInstantiated = null, bool removeImageOnToggle = true, bool waitForCompletePerform = true) where T : Container {
			StartCoroutine(ToggleContainerCoroutine<T>(tShow, tHide, onInstantiated, removeImageOnToggle, waitForCompletePerform));
		}

		public void ToggleContainer<T1, T2>(System.Action<T1> onInstantiated = null, bool removeImageOnToggle = true, bool waitForCompletePerform = true) where T1 : Container where T2 : Container {
			StartCoroutine(ToggleContainerCoroutine<T1>(typeof(T1), typeof(T2), onInstantiated, removeImageOnToggle, waitForCompletePerform));
		}

		private IEnumerator ToggleContainerCoroutine<T>(System.Type tShow, System.Type tHide, System.Action<T> onInstantiated, bool removeImageOnToggle, bool waitForCompletePerform) where T : Container {
			// Another toggle is in progress; this request ends without hiding or showing anything.
			if (_isToggling) {
				yield break;
			}
			_isToggling = true;
			// Installs a one-shot wait that holds the after-toggle stage until the shown container
			// exists and reports performed. A caller-supplied volatile wait is left as is and
			// takes its place.
			if (waitForCompletePerform && null == waitAfterToggleContainerVolatileDelegate) {
				waitAfterToggleContainerVolatileDelegate = () => {
					if (null != GetContainer(tShow) && GetContainer(tShow).performed) {
						return false;
					}
					return true;
				};
			}
			if (null != onBeforeToggleContainerDelegate) {
				yield return new WaitForSeconds(onBeforeToggleContainerDelegate.Invoke());
			}
			if (null != onBeforeToggleContainerVolatileDelegate) {
				yield return new WaitForSeconds(onBeforeToggleContainerVolatileDelegate.Invoke());
			}
			onBeforeToggleContainerVolatileDelegate = null;
			while (null != waitBeforeToggleContainerDelegate && waitBeforeToggleContainerDelegate.Invoke()) {
				yield return 0;
			}
			while (null != waitBeforeToggleContainerVolatileDelegate && waitBeforeToggleContainerVolatileDelegate.Invoke()) {
				yield return 0;
			}
			waitBeforeToggleContainerVolatileDelegate = null;
			// The hide coroutine, hooks included, finishes before anything else here runs.
			yield return StartCoroutine(HideContainerCoroutine(tHide));
			// ChildLock and Dialog containers are closed on every toggle. Their hide coroutines
			// are started without being awaited, so they run alongside the rest of the toggle.
			if (null != GetContainer<ZennoVik.UI.ChildLock.Container>()) {
				HideContainer<ZennoVik.UI.ChildLock.Container>();
			}
			if (null != GetContainer<ZennoVik.UI.Dialog.Container>()) {
				HideContainer<ZennoVik.UI.Dialog.Container>();
			}
			// Unloads the ResourceLoader caches before the next container loads. The GC.Collect,
			// WaitForPendingFinalizers, GC.Collect sequence also reclaims objects that become
			// unreachable only after their finalizers run.
			if (removeImageOnToggle) {
				ResourceLoader.instance.UnloadSpriteSheetAll();
				ResourceLoader.instance.UnloadRawImageAll();
				ResourceLoader.instance.UnloadAudioClipAll();
				ResourceLoader.instance.UnloadAnimeAll();
				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();
				System.GC.Collect();
			}

			// The new container is shown only after the hide and any unloading.
			yield return StartCoroutine(ShowContainerCoroutine<T>(tShow, onInstantiated));
			while (null != waitAfterToggleContainerDelegate && waitAfterToggleContainerDelegate.Invoke()) {
				yield return 0;
			}
			while (null != waitAfterToggleContainerVolatileDelegate && waitAfterToggleContainerVolatileDelegate.Invoke()) {
				yield return 0;
			}
			waitAfterToggleContainerVolatileDelegate = null;
			if (null != onAfterToggleContainerVolatileDelegate) {
				yield return new WaitForSeconds(onAfterToggleContainerVolatileDelegate.Invoke());
			}
			onAfterToggleContainerVolatileDelegate = null;
			if (null != onAfterToggleContainerDelegate) {
				yield return new WaitForSeconds(onAfterToggleContainerDelegate.Invoke());
			}
			_isToggling = false;
			yield break;
		}

		/// <summary>
		/// Takes the base path for the child type; when the path ends in /&lt;folder&gt;/Container,
		/// the folder name is appended to that last segment. Other paths pass through unchanged.
		/// </summary>
		protected override string DeterminatePrefabPathForChild(System.Type t) {
			string prefabPath = base.DeterminatePrefabPathForChild(t);
			// 例: Common/Dialog/Container → Common/Dialog/ContainerDialog
			prefabPath = System.Text.RegularExpressions.Regex.Replace(prefabPath, @"/([^/]+)/Container$", "/$1/Container$1");
			return prefabPath;
		}

		/// <summary>
		/// Root applies no sorting; the coroutine ends at once.
		/// </summary>
		protected override IEnumerator ApplySortingCoroutine() {
			yield break;
		}

		/// <summary>
		/// Returns zero here; subclasses return the reference resolution used by the CanvasResizer
		/// and the Windows resize.
		/// </summary>
		protected virtual Vector2 DeterminateReferenceResolution() {
			return Vector2.zero;
		}

		/// <summary>
		/// GameObject.Find with the "Permanent/AudioListener" path keeps a later Root from adding a
		/// second listener under Permanent.
		/// </summary>
		private void InitializeAudioListener() {
			if (null == GameObject.Find("Permanent/AudioListener")) {
				GameObject goAudioListener = new GameObject("AudioListener");
				goAudioListener.AddComponent<AudioListener>();
				Permanent.instance.AppendChild(goAudioListener);
			}
		}

		/// <summary>
		/// Same guard as the audio listener; adds an EventSystem with
		/// AccessibleStandaloneInputModule only when none exists under Permanent.
		/// </summary>
		private void InitializeEventSystem() {
			if (null == GameObject.Find("Permanent/EventSystem")) {
				GameObject goEventSystem = new GameObject("EventSystem");
				goEventSystem.AddComponent<UnityEngine.EventSystems.EventSystem>();
				goEventSystem.AddComponent<AccessibleStandaloneInputModule>();
				Permanent.instance.AppendChild(goEventSystem);
			}
		}
	}
}
