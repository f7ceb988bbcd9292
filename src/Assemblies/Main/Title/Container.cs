/*
 * The title screen container. Children reach it through the static instance set in Awake. Prepare
 * queues the background image, sprite sheet and BGM, and registers OnPerform to run after Perform.
 * Perform creates the background, logo and play button and starts two server fetches. OnPerform
 * then hides the splash container and shows the title. Initialize, started by the play button,
 * runs the network, purchase and launch checks. It waits until the user has purchased or Manager
 * has initialized, then shows the download container. Once that container is gone it switches to
 * the tower container.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using ZennoVik;
using ZennoVik.Utilities;
using Application = UnityEngine.Application;
using ZennoVik.Libraries;
using Analytics = Models.Common.Analytics;
using ZennoVik.Purchasing;
using ZennoVik.Assemblies;
using ZennoVik.Assemblies.Core;
using ZennoVik.Assemblies.Components;
using ZennoVik.UI.Dialog;
using DAO.Prefs;
using Models.Common;
using NewArrivalModel = Models.Common.NewArrival;

namespace Assemblies.Main.Title
{
  public class Container : ZennoVik.Assemblies.Core.Container
  {
    private ZennoVik.UI.Dialog.Container dialogNetworkError;
    private Background background;
    private Logo logo;
    private ButtonPlay buttonPlay;

    private static Container _instance;
    public static Container instance { get { return _instance; } }

    public Container() : base() { }

    public override void Awake()
    {
      // The instance is overwritten on each Awake, so the container that woke last is the one
      // ButtonPlay and MovieOpening call back into.
      _instance = this;
    }

    private void PrepareResources()
    {
      AddPrepareRawImage("Main/Title/background");
      AddPrepareSpriteSheet("Main/Title/Parts01");
      AddPrepareAudioItem("Main/Common/BGM_Main");
    }

    private static OnPrepareDelegate _OnPrepare = () => { return true; };

    override public void Prepare()
    {
      PrepareResources();
      base.Prepare();
      onPrepareDelegateList.Add(_OnPrepare);
      // ShowTitleScreen uses background, logo and buttonPlay, which are only assigned in Perform,
      // so it must not run before Perform has finished.
      didPerformDelegateList.Add(OnPerform);
    }

    public override IEnumerator Perform()
    {
      yield return StartCoroutine(base.Perform());
      Analytics.Send("Show.Title");
      background = this.Instantiate<Background>();
      logo       = this.Instantiate<Logo>();
      buttonPlay = this.Instantiate<ButtonPlay>();
      NewArrivalModel.instance.GetNewArrivalMovieIdFromServer();
      NewArrivalModel.instance.GetInformationListFromServer();
    }

    private void OnPerform()
    {
      Root.instance.HideContainer<Main.Splash.Container>();
      ShowTitleScreen();
    }

    public void ShowTitleScreen()
    {
      this.sequence.InitOrLoad("ShowTitleScreen")
        .PlayBGM("Main/Common/BGM_Main")
        .Add(delegate
        {
          background.Show();
          logo.Show();
          buttonPlay.Show();
        })
      .Run();
    }

    public void Initialize()
    {
      // The run count goes up each time Initialize runs. MovieOpening reads it, so on a first
      // launch, before any Initialize, the count is 0 and no skip button is created.
      GameDataMain.IncrementAppRunTimes();
      this.sequence
        .InitOrLoad("Initialize")
        .Add(delegate
        {
          // The three checks below only start work and return. The waiting is done by the
          // WaitForResult steps.
          Analytics.Send("Start.Initialize");
          // 通信チェック
          CheckInternetAccess();
          // 課金チェック
          VerifyPurchasing();
          // 不正起動チェック
          CheckInvalidLaunch();
        })
        // 初期化完了待機
        .WaitForResult(delegate 
        { return DAO.Prefs.Purchasing.IsPurchased() || Manager.instance.hasInitialized; })
        .Add(delegate
        {
          Analytics.Send("Finish.Initialize");
          // アセットバンドル
          DownloadAssetBundles();
        })
        // アセットバンドル読み込み完了待機
        .WaitForResult(delegate 
        {
          // In the editor this passes at once. Otherwise it holds until GetContainer returns null
          // for the download container that the previous step showed.
          if(Application.isEditor || Root.instance.GetContainer<Assemblies.Common.Download.Container>() == null) { return true; }
          return false;
        })
        .Add(delegate 
        {
          // タワー画面へ遷移
          Root.instance.ToggleContainer<Tower.Container, Title.Container>(null, true, true);
        })
      .Run();
    }

    /// <summary>
    /// Seconds to wait before each connectivity check, including each retry from the dialog.
    /// </summary>
    const float NETWORK_DIALOG_WAIT = 0.5f;

    private void CheckInternetAccess()
    {
      this.sequence
        .InitOrLoad("CheckInternetAccess")
        .Wait(NETWORK_DIALOG_WAIT)
        .Add(delegate
        {
          // Purchased users skip the dialog, which matches the wait in Initialize, where being
          // purchased alone lets it continue.
          if(DAO.Prefs.Purchasing.IsPurchased() == false && HTTP.isConnected == false)
          {
            // The dialog is kept so VerifyPurchasing can destroy it when connectivity returns. Its
            // callback runs the check again: another 0.5 s wait, and the dialog comes back if
            // still offline.
            dialogNetworkError = ZennoVik.Utilities.UI.ShowNetworkErrorDialog(delegate
            {
              CheckInternetAccess();
              return true;
            });
          }
        })
      .Run();
    }

    private void VerifyPurchasing()
    {
      // 通信復帰まで待つ
      HTTP.OnInternetReachabilityEnabledAsObservable().First().Subscribe(_ =>
      {
        // 通信エラーダイアログを閉じる
        if(dialogNetworkError != null) { Destroy(dialogNetworkError.gameObject); }
        // デバイスIDをサーバーに登録する
        NativeDeviceManager.instance.RegisterUserDeviceAsObservable().Subscribe(userDeviceId =>
        {
          // Verification starts only after the device ID is registered, so both log lines can
          // include that ID.
          Models.Common.Purchasing.VerifyAsObservable().Subscribe(result =>
          {
            Debug.Log("Succeed Verify!! [ UserDeviceID: {0}, Status: {1}, ExpireTimestamp: {2}, TicketRemain: {3} ]", userDeviceId, result.status.ToString(), result.expireTimestamp, result.ticketRemain);
          }, e =>
          {
            Debug.LogError("Failure Verify... [ UserDeviceID: {0}, Message: {1} ]", userDeviceId, e.Message);
          });
          // Purchasing is initialized right after subscribing to verification, not after
          // verification completes.
          Models.Common.Purchasing.Initialize();
        });
        // Token registration and the TuneManager install run once connectivity returns, alongside
        // the device registration above, without waiting for it.
        NativeDeviceManager.instance.RegisterUserTokenAsObservable().Subscribe();
        SingletonMonoBehaviour<TuneManager>.Install();
      });
    }

    private void CheckInvalidLaunch()
    {
      // When an unauthorized launch is detected while online, purchase verification runs again and
      // only logs on error. Offline, it only logs.
      NativeDeviceManager.instance.OnDetectUnauthorizedLaunchAsObservable().Subscribe(_ =>
      {
        Debug.LogError("不正起動！");
        if(HTTP.isConnected)
        {
          Models.Common.Purchasing.VerifyAsObservable().Subscribe(result => {}, e => { Debug.LogError("課金してへんやないか！"); });
        }
        else
        {
          Debug.LogError("ネットワークアクセスないよ！");
        }
      });
    }

    private void DownloadAssetBundles()
    {
      // The tower floor name is set before the download container is shown.
      Models.Main.Tower.instance.selectFloorName = "Main";
      Root.instance.ShowContainer<Assemblies.Common.Download.Container>();
    }
  }
}
