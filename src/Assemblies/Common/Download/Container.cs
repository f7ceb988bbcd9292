/*
 * Runs the download screen shown before entering a tower floor. Execute checks the floor's
 * resource list. It then runs a full download of asset bundles plus any reward movie, an
 * additional download of the movie alone, or no download, and in every case ends in Transition.
 * The download paths check free storage, build or reset the progress UI, and install the shared
 * _onSuccess/_onFailure handlers before starting their coroutines. Both coroutines report to the
 * same handlers, so one progress count covers all files. The abortDownload flag makes only the
 * first failure raise the retry dialog.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZennoVik;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using Analytics = Models.Common.Analytics;
using ZennoVik.Settings;
using ZennoVik.Tweens;
using ZennoVik.UI.Dialog;
using ZennoVik.Utilities;
using Application = UnityEngine.Application;
using Models.Common;
using Models.Main;
using UniRx;
using UnityEngine;
using Path = ZennoVik.Utilities.IO.Path;
using DownloadableAsset = ZennoVik.Libraries.DownloadableAsset;
using Referrer = Models.Common.Analytics.Referrer;
using OnSingleTapButtonDelegate = ZennoVik.UI.Dialog.Container.OnSingleTapButtonDelegate;
using System.IO;

namespace Assemblies.Common.Download {
	public class Container : ZennoVik.Assemblies.Core.Container {

		private       ProgressBar        progressBar;
		private       ProgressPercentage progressPercentage;
		
		/// <summary>
		/// Compared against the device's available storage before any download starts; 300 × 1024 ×
		/// 1024 bytes.
		/// </summary>
		private const long   FREE_STORAGE_SIZE_THRESHOLD = 314572800; // 300MB
		private const string MOVIE_TEXTURE_PROTOCOL      = "https";
		private const string MOVIE_TEXTURE_PATH_PREFIX   = "/0032/MovieTextures/";
		/// <summary>
		/// Indexed with !Debug.isDebugBuild, so release builds use the true entry and debug builds
		/// the false one.
		/// </summary>
		private static readonly Dictionary<bool, string> MOVIE_TEXTURE_HOSTNAME = new Dictionary<bool, string> {
			{true, "assets.example"},
			{false, "assets-dev.stage.example"},
		};

		private static Container _instance;

		public static Container instance {
			get { return _instance; }
		}

		/// <summary>
		/// When set, Transition consumes a ticket through Purchasing before changing scene.
		/// </summary>
		private bool _shouldConsumeFreeTrialTicketRemain;

		public bool shouldConsumeFreeTrialTicketRemain {
			get { return _shouldConsumeFreeTrialTicketRemain; }
			set {
				if(_shouldConsumeFreeTrialTicketRemain == value) {
					return;
				}

				_shouldConsumeFreeTrialTicketRemain = value;
			}
		}
		
		/// <summary>
		/// Replaced by whichever Initialize...Delegate method ran last; both download coroutines
		/// call these, so they must be set before either coroutine starts.
		/// </summary>
		private ZennoVik.Libraries.DownloadableAsset.OnSuccessLoadDelegate _onSuccess;
		private ZennoVik.Libraries.DownloadableAsset.OnFailureLoadDelegate _onFailure;

		/// <summary>
		/// Keeps the completion step (version save, callback, Transition) from running more than
		/// once once the progress count reaches zero.
		/// </summary>
		private bool loadedFloor;
		/// <summary>
		/// Set by the first failure so later failures are ignored and the coroutines stop starting
		/// new requests; the retry button clears it before calling Execute again.
		/// </summary>
		private bool abortDownload;

		/// <summary>
		/// Disposed on asset-bundle failure; the movie request's CancellationToken is built on it.
		/// </summary>
		private BooleanDisposable _cancellation;
		/// <summary>
		/// Holds the subscription of every started asset-bundle request so a failure can dispose
		/// them all.
		/// </summary>
		private List<System.IDisposable> _downloadRequestListAssetBundle = new List<System.IDisposable>();
		
		// Analytics
		private Referrer referrer;
		
		public override void Awake() {
			_instance = this;
		}

		public override void Prepare() {
			base.Prepare();
			// Adds the canvas group first; the next step reports not ready (false) until
			// uCanvasGroup exists.
			onPrepareDelegateList.Add(() => {
				AddCanvasGroup(false, false);
				return true;
			});
			onPrepareDelegateList.Add(() => {
				if(null == uCanvasGroup) {
					return false;
				}

				var floorName = Tower.instance.selectFloorName;
				if(null != floorName) {
					var dictionary = new Dictionary<string, int>(6) {
						{"Main", 0},
						{"Movie", 1},
						{"Cake", 2},
						{"Ice", 3},
						{"Cookie", 4},
						{"LunchPlate", 5},
					};

					// A floor name missing from the table leaves referrer unchanged.
					if(dictionary.TryGetValue(floorName, out int floorNum)) {
						switch(floorNum) {
							case 0	 : referrer = Referrer.Tower;          break;
							case 1	 : referrer = Referrer.TowerMovie;     break;
							case 2	 : referrer = Referrer.TowerCake;      break;
							case 3	 : referrer = Referrer.TowerIce;       break;
							case 4	 : referrer = Referrer.TowerCookie;    break;
							case 5	 : referrer = Referrer.TowerLunchPlate;break;
						}
					}
				}
				return true;
			});
			didPerformDelegateList.Add(OnPerform);
		}

		public override IEnumerator Perform() {
			yield return StartCoroutine(base.Perform());
			Execute();
		}

		private void Execute() {
			
			// In the editor no download or resource check happens; the screen goes straight to the
			// scene change.
			if(Application.isEditor) {
				Transition();
				return;
			}
			
			Resource.UpdateResourceList(Resource.GetContentTypeByFloorName((Tower.instance.selectFloorName)))
				.Subscribe(updateInformation => {
					// A changed resource list or a stored bundle version that differs from the
					// project's forces the full download, and only its completion stores the new
					// list timestamp.
					if(updateInformation.isUpdated || ShouldDownload()) {
						
						// Analytics
						Analytics.Send("Show.Download", referrer);
						
						StartCoroutine(Download(() => {
							DAO.Prefs.GameDataMain.SetResourceListRetrieveTimestamp(Resource.GetContentTypeByFloorName(Tower.instance.selectFloorName), (int)updateInformation.updateTimestamp);
						}));
					}
					else if(ShouldAdditionalDownload()) {
						StartCoroutine(DownloadAdditional());
					}
					else {
						Transition();
					}
				}, e => {
					// If the resource list cannot be fetched but the bundles are already current,
					// the floor opens with what is stored; otherwise the retry dialog reruns
					// Execute.
					if(ShouldDownload()) {
						var buttonLabel = I18N.GetString("Download.Error.Title");
						OnSingleTapButtonDelegate onButtonDecision = () => {
							abortDownload = false;
							Execute();
							return true;
						};
						ZennoVik.Utilities.UI.ShowDialog(I18N.GetString("Download.Error.Message"), buttonLabel, I18N.GetString("Download.Error.ButtonPositive"), string.Empty, onButtonDecision);
					}
					else {
						Transition();
					}
				});
		}

		bool ShouldAdditionalDownload() {
			// For example a stamp count of 199 gives index 2 and the file
			// MovieTextures/Reward/reward_special_02.mp4; any count outside the five listed values
			// means no extra download.
			int index = GetAdditionalDownloadFileIndex();
			if(index == -1) {
				return false;
			}
			
			var moviePath = Path.CombineAll(Application.persistentDataPath, StringExtension.Sprintf("MovieTextures/Reward/reward_special_{0:D2}.mp4", index));
			if(File.Exists(moviePath)) {
				Debug.Log("File exists!!");
				return false;
			}
			return true;

		}
		
		private int GetAdditionalDownloadFileIndex() {
			int stampNum = DAO.Prefs.GameDataReward.GetStampNum();
			switch(stampNum) {
				case 99:
					return 1;
				case 199:
					return 2;
				case 299:
					return 3;
				case 399:
					return 4;
				case 499:
					return 5;
				default: return -1;
			}
		}

		private void Transition() {
			// Analytics
			Analytics.Send("Hide.Download", referrer);
			
			// The Main floor in Play mode only hides this screen, with no scene toggle.
			if(Tower.instance.selectFloorName == "Main" && Tower.instance.launchMode == Tower.LaunchMode.Play) {
				Root.currentRoot.HideContainer<Container>();
			}
			else if(shouldConsumeFreeTrialTicketRemain) {
				// Finally runs whether ticket consumption completes or fails, so the scene change
				// happens either way.
				Purchasing.ConsumeTicketAsObservable().Finally(() => {
					Root.currentRoot.HideContainer<Container>();
					Assemblies.Transition.Root.ToggleScene(Tower.instance.selectFloorName);
				}).Subscribe();
			}
			else {
				Root.currentRoot.HideContainer<Container>();
				Assemblies.Transition.Root.ToggleScene(Tower.instance.selectFloorName);
			}
		}
        
		private bool ShouldDownload() {
			// Compared per content type and current locale, so switching locale can require a new
			// download even when the version was saved for another locale.
			return DAO.Prefs.GameDataMain.GetLoadedAssetBundleVersion(Resource.GetContentTypeByFloorName(Tower.instance.selectFloorName), I18N.currentLocale) != ProjectSetting.instance.assetBundleVersion;
		}
		

		IEnumerator Download(System.Action onCompleted = null) {
			var resourceList = ResourceInformationList.instance.Filter(ResourceInformation.LoadType.AssetBundle, Tower.instance.selectFloorName);
			if(Tower.instance.selectFloorName == "Main") {
				// The Main floor also pulls the asset bundles listed under "Common".
				ResourceInformationList.instance.Filter(ResourceInformation.LoadType.AssetBundle, "Common").ForEach(ri => resourceList.Add(ri));
			}

			var movieTextureFileList = new Dictionary<string, string>();
			if(ShouldAdditionalDownload()) {
				int additionalIndex = GetAdditionalDownloadFileIndex();
				movieTextureFileList.Add(StringExtension.Sprintf("MovieTextures/Reward/reward_special_{0:D2}.mp4", additionalIndex), GenerateMovieTextureURL(StringExtension.Sprintf("Reward/reward_special_{0:D2}.mp4", additionalIndex)));
			
			}
			// Nothing to fetch, so the screen leaves at once without building progress UI.
			if(0 == resourceList.Count && 0 == movieTextureFileList.Count) {
				Transition();
				yield break;
			}

			// The dialog's button only hides this screen; no download starts and no scene change
			// happens.
			if(FREE_STORAGE_SIZE_THRESHOLD > ZennoVik.Utilities.NativeDevice.GetAvailableStorageSize()) {
				OnSingleTapButtonDelegate onButtonDecision = () => {
					Root.currentRoot.HideContainer<Container>();
					return true;
				};
				ZennoVik.Utilities.UI.ShowDialog(I18N.GetString("Dialog.StorageMinimizationError.Message"), I18N.GetString("Dialog.StorageMinimizationError.Title"), I18N.GetString("Dialog.StorageMinimizationError.ButtonPositive"), string.Empty, onButtonDecision, null, null, new Color?(Color.black), new float?(0.75f), 60, 75, 60, new Vector2(60, 30), null, null, null, TextAnchor.MiddleLeft, false, true, null, "P9");
				yield break;
			}
			
			// The first download builds the progress UI and waits until the bar has performed,
			// since the handlers call Proceed on it.
			if(null == progressBar) {
				Instantiate<Background>(null);
				progressBar = Instantiate<ProgressBar>(null);
				// One step per file, for example 4 bundles plus 1 movie gives 5.
				progressBar.totalValue = resourceList.Count + movieTextureFileList.Count;
				progressPercentage = Instantiate<ProgressPercentage>(null);
				Instantiate<Clouds>(null);
				Instantiate<LabelDownloading>(null);

				while(null == progressBar || !progressBar.performed) {
					yield return 0;
				}
			}
			else {
				// On a retry the existing bar is reused and its counters reset to the new file
				// count.
				progressBar.totalValue = resourceList.Count + movieTextureFileList.Count;
				progressBar.remainValue = resourceList.Count + movieTextureFileList.Count;
			}
			
			Debug.Log("Download: AssetBundle: {0}, MovieTexture: {1}", resourceList.Count, movieTextureFileList.Count);
			yield return new WaitForSeconds(0.1f);
			
			// Handlers are installed before both coroutines start; the coroutines then run side by
			// side against the same progress bar.
			InitializeDownloadableAssetDelegate(onCompleted);
			StartCoroutine(DownloadAssetBundleCoroutine(resourceList));
			StartCoroutine(DownloadAdditionalCoroutine(movieTextureFileList));
		}
		
		IEnumerator DownloadAdditional(System.Action onCompleted = null) {
			
			var movieTextureFileList = new Dictionary<string, string>();

			int additionalIndex = GetAdditionalDownloadFileIndex();
			movieTextureFileList.Add(StringExtension.Sprintf("MovieTextures/Reward/reward_special_{0:D2}.mp4", additionalIndex), GenerateMovieTextureURL(StringExtension.Sprintf("Reward/reward_special_{0:D2}.mp4", additionalIndex)));
			
			if(0 == movieTextureFileList.Count) {
				Transition();
				yield break;
			}

			if(FREE_STORAGE_SIZE_THRESHOLD > ZennoVik.Utilities.NativeDevice.GetAvailableStorageSize()) {
				OnSingleTapButtonDelegate onButtonDecision = () => {
					Root.currentRoot.HideContainer<Container>();
					return true;
				};
				ZennoVik.Utilities.UI.ShowDialog(I18N.GetString("Dialog.StorageMinimizationError.Message"), I18N.GetString("Dialog.StorageMinimizationError.Title"), I18N.GetString("Dialog.StorageMinimizationError.ButtonPositive"), string.Empty, onButtonDecision, null, null, new Color?(Color.black), new float?(0.75f), 60, 75, 60, new Vector2(60, 30), null, null, null, TextAnchor.MiddleLeft, false, true, null, "P9");
				yield break;
			}
			
			if(null == progressBar) {
				Instantiate<Background>(null);
				progressBar = Instantiate<ProgressBar>(null);
				progressBar.totalValue = movieTextureFileList.Count;
				progressPercentage = Instantiate<ProgressPercentage>(null);
				Instantiate<Clouds>(null);
				Instantiate<LabelDownloading>(null);

				while(null == progressBar || !progressBar.performed) {
					yield return 0;
				}
			}
			else {
				progressBar.totalValue = movieTextureFileList.Count;
				progressBar.remainValue = movieTextureFileList.Count;
			}
			
			Debug.Log("Download: MovieTexture: {0}", movieTextureFileList.Count);
			yield return new WaitForSeconds(0.1f);
			
			InitializeDownloadableAdditionalDelegate(onCompleted);
			StartCoroutine(DownloadAdditionalCoroutine(movieTextureFileList));
		}

		// 厄介なことにUnityのWebRequest.Get()は大容量DLファイルだとGCに触れて
		// クラッシュするので、ObservableHTTPクラスに必要な機能を作り直して使用している
		private static string GenerateMovieTextureURL(string name) {
			return StringExtension.Sprintf("{0}://{1}{2}{3}", MOVIE_TEXTURE_PROTOCOL, MOVIE_TEXTURE_HOSTNAME[!Debug.isDebugBuild], MOVIE_TEXTURE_PATH_PREFIX, name);
		}

		private void OnPerform() {
			Show();
		}

		private void InitializeDownloadableAssetDelegate(System.Action onCompleted = null) {
			
			_onSuccess = da => {
				// Each finished file, bundle or movie, advances the shared bar; completion waits
				// until remainValue reaches zero.
				progressBar.Proceed();
				progressPercentage.SetText(progressBar.totalValue, progressBar.remainValue);
				if(0 < progressBar.remainValue || loadedFloor) {
					return;
				}
				loadedFloor = true;
				// Saving the version here makes ShouldDownload false next time, but only after
				// every file in this batch succeeded.
				DAO.Prefs.GameDataMain.SetLoadedAssetBundleVersion(Resource.GetContentTypeByFloorName(Tower.instance.selectFloorName), 
					I18N.currentLocale, ProjectSetting.instance.assetBundleVersion);
				if(null != onCompleted) {
					onCompleted();
				}

				Transition();
			};
			
			// Only the first failure acts; it stops all bundle requests and the movie request,
			// then offers a retry that reruns Execute from the resource check.
			_onFailure = (da, errorMessage) => {

				if(abortDownload) {
					return;
				}
				
				abortDownload = true;

				DownloadableAsset.CancelAll();
				
				if(null != _cancellation) {
					_cancellation.Dispose();
				}
				
				if(null != _downloadRequestListAssetBundle && 0 < _downloadRequestListAssetBundle.Count) {
					_downloadRequestListAssetBundle.ForEach(x => {
						x.Dispose();
					});
				}

				var buttonLabel = I18N.GetString("Download.Error.Title");
				
				OnSingleTapButtonDelegate onButtonDecision = () => {
					abortDownload = false;
					Execute();
					return true;
				};
				ZennoVik.Utilities.UI.ShowDialog(I18N.GetString("Download.Error.Message"), buttonLabel, I18N.GetString("Download.Error.ButtonPositive"), string.Empty, onButtonDecision);

			};
			
		}
		
		/// <summary>
		/// Same as the asset handlers, except success saves no bundle version.
		/// </summary>
		private void InitializeDownloadableAdditionalDelegate(System.Action onCompleted = null) {
			
			_onSuccess = da => {
				progressBar.Proceed();
				progressPercentage.SetText(progressBar.totalValue, progressBar.remainValue);
				if(0 < progressBar.remainValue || loadedFloor) {
					return;
				}
				loadedFloor = true;
				if(null != onCompleted) {
					onCompleted();
				}

				Transition();
			};
			
			// Unlike the asset-bundle failure handler, this one shows the retry dialog without
			// cancelling other requests.
			_onFailure = (da, errorMessage) => {
				if(abortDownload) {
					return;
				}
				abortDownload = true;

				var buttonLabel = I18N.GetString("Download.Error.Title");
				
				OnSingleTapButtonDelegate onButtonDecision = () => {
					abortDownload = false;
					Execute();
					return true;
				};
				ZennoVik.Utilities.UI.ShowDialog(I18N.GetString("Download.Error.Message"), buttonLabel, I18N.GetString("Download.Error.ButtonPositive"), string.Empty, onButtonDecision);
			};
			
		}

		IEnumerator DownloadAssetBundleCoroutine(List<ResourceInformation> assetBundleList) {
			// Resets the library's asset-bundle state and starts a fresh subscription list for
			// this batch.
			ZennoVik.Libraries.AssetBundle.Reset();
			
			_downloadRequestListAssetBundle = new List<System.IDisposable>();

			foreach(var info in assetBundleList) {

				var assetBundle = new ZennoVik.Libraries.AssetBundle(info);

				// Checked before each request so a failure stops new bundle downloads from
				// starting.
				if(abortDownload) {
					yield break;
				}

				_downloadRequestListAssetBundle.Add(assetBundle.DownloadAsObservable().Subscribe(da => {
					// Each bundle reports to whichever handler is installed when it finishes, not
					// when it started.
					_onSuccess(da);
				}, e => {
					_onFailure(null, e.Message);
				}));
				// Staggers the start of requests by a short wait instead of starting them all in
				// one frame.
				yield return new WaitForSeconds(0.001f);
			}

		}

		IEnumerator DownloadAdditionalCoroutine(Dictionary<string, string> additionalDownloadURLMap) {
			_cancellation = new BooleanDisposable();

			foreach(var pair in additionalDownloadURLMap) {
				var path = Path.CombineAll(Application.persistentDataPath, pair.Key);
				var filePath = Regex.Replace(path, "^[a-zA-Z]+://", string.Empty);

				// A movie already on disk counts as a finished file so the progress count still
				// reaches zero.
				if(File.Exists(path)) {
					_onSuccess(null);
					continue;
				}
				
				if(abortDownload) {
					yield break;
				}

				Debug.Log("Download MovieTexture Start  : {0}", filePath);
                
				var url = pair.Value;

				if (!Directory.Exists(System.IO.Path.GetDirectoryName((filePath))))
				{
					Directory.CreateDirectory(System.IO.Path.GetDirectoryName((filePath)));
				}
                
				void saveFileToLocal(byte[] data) => File.WriteAllBytes(filePath, data);
				void onSuccess(byte[] data) {
					Debug.Log("Download MovieTexture Finish : {0}", filePath);
					_onSuccess(null);
				}
                
				void onFailure(System.Exception e) {
					Debug.Log("Download MovieTexture Failure: {0}", filePath);
					_onFailure(null, e.Message);
				}
                
				// Bytes are written to disk in Do before onSuccess runs, so the file exists when
				// progress advances; the yield makes movies download one at a time.
				yield return ObservableHTTP.GetAndGetBytes(url).Do(saveFileToLocal).StartAsCoroutine(onSuccess, onFailure, new CancellationToken(_cancellation));

			}
		}
		
		public void Show() {
			// Fades the screen in over 0.5 seconds with linear easing.
			FadeIn(0.5f, EaseType.linear, LoopType.none);
		}
	}
}
