/*
 * Tracks, per resource type, the names of resources a container needs, and holds the container's
 * Prepare steps until the ResourceLoader reports them loaded. The AddPrepare helpers fill
 * prepareResourceListMap. Prepare then appends delegates in order: add a CanvasGroup once a parent
 * canvas exists, create the event-receivable flag and size the container to that canvas, in debug
 * builds drop names whose load fails, and finally query the loader for each listed type. The
 * Freeze/Melt methods and observables use the reactive flag created in that second step. OnDestroy
 * asks an existing loader to unload unused resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using ZennoVik.Libraries;
using ResourceListMap = System.Collections.Generic.Dictionary<ZennoVik.Libraries.ResourceInformation.ResourceType, System.Collections.Generic.List<string>>;

namespace ZennoVik.Assemblies.Core
{
    /// <summary>
    /// コンテナクラスのベースとなるクラス です。
    /// シングルトンで制御されるコンテナクラス以外は、
    /// このクラスを継承してコンテナクラスを実装します。
    /// </summary>
    public class Container : Panel
    {
		// プロパティ

		private ResourceListMap _prepareResourceListMap = null;
		public ResourceListMap prepareResourceListMap { 
			get {
				// Created lazily, so the getter never returns null: after the setter stores null,
				// the next read creates a fresh empty map.
				if (null == _prepareResourceListMap) {
					_prepareResourceListMap = new ResourceListMap ();
				}
				return _prepareResourceListMap; 
			}
			set {
				if (_prepareResourceListMap != value) {
					_prepareResourceListMap = value;
				}
			}
		}
		/// <summary>
		/// Stays null until the second prepare delegate runs, so FreezeEventReceivable,
		/// MeltEventReceivable and the observables need Prepare to have reached that step.
		/// </summary>
		private ReactiveProperty<bool> _rpEventReceivable = null;

        // MonoBehaviour Function

        public override void OnDestroy()
        {
            base.OnDestroy();

			// The unload runs only when a loader instance already exists.
			if (SingletonMonoBehaviour<ResourceLoader>.HasInstance ()) {
				SingletonMonoBehaviour<ResourceLoader>.instance.UnloadUnusedResources ();
			}
        }

		// Assembly Function

		public override void Prepare ()
		{
			base.Prepare ();

			// Each delegate reports false while its inputs are missing. The CanvasGroup is added
			// only after closestPanel and its canvas are found.
			onPrepareDelegateList.Add (
				delegate {

					// 親パネルの情報 が未定義の場合
					if (null == closestPanel || null == closestPanel.canvas) {
						return false;
					}

					AddCanvasGroup (true, true, false);
					return true;
				});
			onPrepareDelegateList.Add (
				delegate {

					// コンポーネント情報 が未定義の場合
					if (null == this.rect) {
						return false;
					}

					// CanvasGroup の情報が取得できていない場合
					if (null == this.uCanvasGroup) {
						return false;
					}

					// rxEventReceivable のインスタンスを作成 し、
					// プロパティ情報で初期化
					this._rpEventReceivable = new ReactiveProperty<bool> (
						eventReceivable
					);

					// プロパティ情報」を設定
					this.size =
						this.closestPanel.canvas.gameObject.GetComponent<RectTransform>().sizeDelta;

					return true;
				});

			// Failure watching runs only in debug builds, so in other builds a failed name stays
			// in the map and is still passed to the readiness check.
			if (Debug.isDebugBuild == true) {

				onPrepareDelegateList.Add (() => {

					// ロード失敗イベントを監視し
					// prepareResourceListMap より除外
					prepareResourceListMap.ToList().ForEach (x1 => {
						x1.Value.ForEach (x2 => {
							SingletonMonoBehaviour<ResourceLoader>.instance.OnPrepareFailureAsObservable (x1.Key, x2)
								.Subscribe ((x) => {
									Debug.LogError ("Failure to prepare resource: [ ResourceType: {0}, ResourceName: {1} ]", x.resourceType.ToString (), x.baseName);
									// Removing the failed name keeps it out of the list that the
									// readiness delegate below passes to the loader.
									if (prepareResourceListMap.ContainsKey (x.resourceType) == true && prepareResourceListMap [x.resourceType].Contains (x.name) == true) {
										prepareResourceListMap [x.resourceType].Remove (x.name);
									}
								});
						});
					});

					return true;
				});
			}

			// Each flag starts true, and a type is queried only when its key exists and its list
			// is non-empty. Example: with {SpriteSheet: ["a"]}, only IsReadySpriteSheets(["a"]) is
			// asked, and the other three types count as ready.
			onPrepareDelegateList.Add (() => {

				var isCompletedLoadedSpriteSheet = true;
				var isCompletedLoadedRawImages = true;
				var isCompletedLoadedAudioItems = true;
				var isCompletedLoadedAnimes = true;

				// prepareResourceListMap に指定されているリソースを
				// 読み込んでいるかチェック
				if (0 < prepareResourceListMap.Count) {

					if (prepareResourceListMap.ContainsKey (ResourceInformation.ResourceType.SpriteSheet) == true && 0 < prepareResourceListMap [ResourceInformation.ResourceType.SpriteSheet].Count) {
						isCompletedLoadedSpriteSheet = SingletonMonoBehaviour<ResourceLoader>.instance.IsReadySpriteSheets (prepareResourceListMap [ResourceInformation.ResourceType.SpriteSheet]);
					}
					if (prepareResourceListMap.ContainsKey (ResourceInformation.ResourceType.RawImage) == true && 0 < prepareResourceListMap [ResourceInformation.ResourceType.RawImage].Count) {
						isCompletedLoadedRawImages = SingletonMonoBehaviour<ResourceLoader>.instance.IsReadyRawImages (prepareResourceListMap [ResourceInformation.ResourceType.RawImage]);
					}
					if (prepareResourceListMap.ContainsKey (ResourceInformation.ResourceType.AudioItem) == true && 0 < prepareResourceListMap [ResourceInformation.ResourceType.AudioItem].Count) {
						isCompletedLoadedAudioItems = SingletonMonoBehaviour<ResourceLoader>.instance.IsReadyAudioItems (prepareResourceListMap [ResourceInformation.ResourceType.AudioItem]);
					}
					if (prepareResourceListMap.ContainsKey (ResourceInformation.ResourceType.Animation) == true && 0 < prepareResourceListMap [ResourceInformation.ResourceType.Animation].Count) {
						isCompletedLoadedAnimes = SingletonMonoBehaviour<ResourceLoader>.instance.IsReadyAnimes (prepareResourceListMap [ResourceInformation.ResourceType.Animation]);
					}
				}

				// Any single unready type makes the delegate return false.
				if (isCompletedLoadedSpriteSheet == false || isCompletedLoadedRawImages == false || isCompletedLoadedAudioItems == false) {
					return false;
				}
				if (isCompletedLoadedAnimes == false) {
					return false;
				}

				return true;
			});
		}


		// Function

		/// <summary>
		/// Container の イベント受信 を停止します。
		/// </summary>
		public void FreezeEventReceivable ()
		{
			// ReactiveProperty only publishes a change of value, so freezing an already frozen
			// container notifies no subscriber.
			this._rpEventReceivable.Value = false;
		}
		/// <summary>
		/// Container の イベント受信 を再開します。
		/// </summary>
		public void MeltEventReceivable ()
		{
			this._rpEventReceivable.Value = true;
		}
		public IObservable<bool> OnChangeEventReceivableAsObservable ()
		{
			return this._rpEventReceivable.AsObservable ();
		}
		public IObservable<Unit> OnFreezeEventReceivableAsObservable ()
		{
			// A UniRx ReactiveProperty pushes its current value on subscribe, so subscribing while
			// the flag is false fires once at once; the melt observable does the same while it is
			// true.
			return this._rpEventReceivable
				.Where (x => !x)
				.Select (_ => Unit.Default)
				.AsObservable ();
		}
		public IObservable<Unit> OnMeltEventReceivableAsObservable ()
		{
			return this._rpEventReceivable
				.Where (x => x)
				.Select (_ => Unit.Default)
				.AsObservable ();
		}
		protected void AddPrepareSpriteSheet (string spriteSheetName)
		{
			this.AddPrepareResource (ResourceInformation.ResourceType.SpriteSheet, spriteSheetName);
		}
		protected void AddPrepareRawImage (string rawImageName)
		{
			this.AddPrepareResource (ResourceInformation.ResourceType.RawImage, rawImageName);
		}
		protected void AddPrepareAudioItem (string audioItemName)
		{
			this.AddPrepareResource (ResourceInformation.ResourceType.AudioItem, audioItemName);
		}
		protected void AddPrepareAnime (string prefabName)
		{
			this.AddPrepareResource (ResourceInformation.ResourceType.Animation, prefabName);
		}
		protected void AddPrepareResource (ResourceInformation.ResourceType resourceType, string name)
		{
			// A list is created on first use of a type. Names are appended without a duplicate
			// check, so adding "a" twice passes ["a","a"] to the loader.
			if (prepareResourceListMap.ContainsKey (resourceType) == false) {
				prepareResourceListMap [resourceType] = new List<string> ();
			}

			prepareResourceListMap [resourceType].Add (name);
		}
		protected override Transform DeterminateParentTransform (GameObject candidateParent)
		{
			// Uses a child named "Canvas" under the candidate if one is found; otherwise a new
			// root panel is created and its transform becomes the parent.
			var canvas = candidateParent.FindGameObjectInChildren ("Canvas");
			if (null == canvas) {
				canvas = Panel.CreateRootPanel ();
			}
			return canvas.transform;
		}
    }
}
