using System.Collections;
using ZennoVik;
using ZennoVik.Assemblies.Components;
using ZennoVik.Assemblies.Core;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using ZennoVik.UI.Dialog;
using ZennoVik.Utilities;
using UniRx;
using UnityEngine;
using SingletonNativeDeviceManager = ZennoVik.Libraries.SingletonMonoBehaviour<ZennoVik.Assemblies.Components.NativeDeviceManager>;

namespace Assemblies.Main.Splash {
	public class Container : ZennoVik.Assemblies.Core.Container {
		/// <summary>
		/// The minimum time, in seconds, that the splash stays up, counted from the end of the
		/// fade-in.
		/// </summary>
		private const float MINIMUM_WAIT_THRESHOLD = 3.0f;
		private static Container _instance = null;
		private ZennoVik.UI.Dialog.Container dialogNetworkError;
		private bool isEnabledStoragePermission = false;
		public static Container instance {
			get {
				return _instance;
			}
		}
		public override void Awake()
		{
			base.Awake();
			_instance = this;
		}
		private void PrepareResources()
		{
			AddPrepareSpriteSheet("Main/Splash/Parts01");
		}
		public override void Prepare()
		{
			// The sprite sheet is registered before base.Prepare runs.
			PrepareResources();
			base.Prepare();
			onPrepareDelegateList.Add(() => {
				return true;
			});
			// OnPerform, the splash sequence, is queued in the after-perform delegates.
			didPerformDelegateList.Add(OnPerform);
		}
		public override IEnumerator Perform()
		{
			yield return StartCoroutine(base.Perform());

			// アプリケーション起動を記録
			Models.Common.Analytics.Send("Launch.Application");
			// The first-launch event is sent only while the stored run count is zero.
			if (DAO.Prefs.GameDataMain.GetAppRunTimes() == 0) Models.Common.Analytics.SendWithBuildVersion("Launch.Application.First");

			Instantiate<Background>();
			Instantiate<Logo>();
			Instantiate<Copyright>();
		}
		private void OnPerform()
		{
			float timer = 0.0f;
			sequence.InitOrLoad("ShowSplashScreen")
				.FadeInWithWait(this, 0.500f, EaseType.easeInOutSine)
				.Add(() => {
					Initialize();
					// This records when the checks start, which the minimum wait is measured from.
					timer = Time.timeSinceLevelLoad;
				})
				.WaitForResult(() => isEnabledStoragePermission)
				.AddWithWait(() => (MINIMUM_WAIT_THRESHOLD < Time.timeSinceLevelLoad - timer ? 0.0f : MINIMUM_WAIT_THRESHOLD - (Time.timeSinceLevelLoad - timer)))
				.FadeOutWithWait(this, 0.500f, EaseType.easeInOutSine)
				.Add(() => {
					Root.instance.ShowContainer<Title.Container>();
				})
				.Run();
		}
		private void Initialize()
		{
			CheckInternetAccess();

			// プライベートストレージに対するパーミッション確認
			isEnabledStoragePermission = NativeDevice.IsEnabledStoragePermission();
			// A denied permission request shows an error dialog whose callback re-checks after a
			// delay. A granted request sets the flag that WaitForResult is polling.
			Root.instance.onCompleteRequestPermissionDelegate = (result) => {
				if (result != (int)NativeDevice.RequestPermissionResult.GRANTED) {
					UI.ShowStoragePermissionErrorDialog(() => {
						CheckStoragePermission();
						return true;
					});
				} else {
					isEnabledStoragePermission = true;
				}
			};
			if (! isEnabledStoragePermission) {
				UI.ShowStoragePermissionRequestDialog(() => {
					CheckStoragePermission();
					return true;
				});
			}

			// ネットワークエラーダイアログ非表示リスナ
			HTTP.OnInternetReachabilityEnabledAsObservable().First().Subscribe((_) => {
				if (dialogNetworkError != null) Destroy(dialogNetworkError.gameObject);
				SingletonNativeDeviceManager.instance.RegisterUserTokenAsObservable().Subscribe();
			});
		}
		private void CheckInternetAccess()
		{
			sequence.InitOrLoad("CheckInternetAccess")
				.Wait(0.5f)
				.Add(() => {
					// The network dialog is shown only for offline users with no purchase. Its
					// callback re-runs this check after another 0.5 s.
					if (! DAO.Prefs.Purchasing.IsPurchased() && ! HTTP.isConnected) dialogNetworkError = UI.ShowNetworkErrorDialog(() => {
						CheckInternetAccess();
						return true;
					});
				})
				.Run();
		}
		private void CheckStoragePermission()
		{
			sequence.InitOrLoad("DelayStoragePermission")
				.Wait(0.5f)
				.Add(() => {
					// This only ever sets the flag to true, so a failed check leaves the splash
					// waiting.
					if (NativeDevice.IsEnabledStoragePermission(true)) isEnabledStoragePermission = true;
				})
				.Run();
		}
	}
}
