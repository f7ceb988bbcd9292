/*
 * Connects the platform in-app purchase manager to a remote market API. Purchase, restore and
 * verify calls POST the product code and receipt, or nothing for verify, to a method-specific URL.
 * Each JSON reply is parsed into a Result, and the status, expiry and ticket count are cached in
 * prefs before the outcome is reported through a UniRx observable. DispatchByStatus reads the
 * cached prefs first and contacts the server only when neither a purchase nor a free trial is
 * recorded and the device is online. Resource requests content update lists. Result, Reward,
 * Subject and Transition are lazily created singletons holding screen state that callers set
 * through Initialize before reading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using ZennoVik;
using ZennoVik.Assemblies.Components;
using ZennoVik.Libraries;
using ZennoVik.Purchasing;
using ZennoVik.Settings;
using ZennoVik.Utilities;

namespace Models
{
  namespace Common
  {
    public static class Purchasing
    {
      /// <summary>
      /// The response handlers treat only Subscription and FreeTrial as success. Every other value
      /// is stored in prefs and raised as a PurchaseException, including numbers not listed here,
      /// because the int cast does not check them.
      /// </summary>
      public enum Status
      {
        Subscription                 = 1,
        FreeTrial                    = 2,
        NoSubscription               = 11,
        Cancelled                    = 12,
        SubscriptionExpired          = 13,
        FreeTrialExpired             = 14,
        FreeTrialInsufficient        = 15,
        Unauthorized                 = 99,
      }



      /// <summary>
      /// Each value is a key into API_METHOD_PATH_MAP. A value without an entry there makes
      /// CreateURL throw KeyNotFoundException.
      /// </summary>
      private enum APIMethod
      {
        Verify                       = 1,
        Purchase                     = 2,
        Restore                      = 3,
        TicketConsume                = 4,
      }



      /// <summary>
      /// ParseResponse fills this. outputTimestamp comes from the top level of the reply; the other
      /// three come from the node named after the API method.
      /// </summary>
      public class Result
      {
        public Result() {}

        public Status status                              { get; set; }
        public long expireTimestamp                       { get; set; }
        public int ticketRemain                           { get; set; }
        public long outputTimestamp                       { get; set; }
      }



      /// <summary>
      /// Carries the server status so DispatchByStatus can tell a rejected status, which goes to
      /// the invalid callback, from a transport failure, which goes to the offline callback.
      /// </summary>
      public class PurchaseException : Exception
      {
        // constructors

        public PurchaseException(Status status, string message) : base(message)
        {
          this.status = status;
        }



        // properties

        public Status status                              { get; set; }
      }



      private const string API_PROTOCOL                   = "https";
      private const string API_PATH_PREFIX                = "/ja_JP/DradavanHelloKittyLab";
      /// <summary>
      /// Filled in the static constructor. Each path is appended after API_PATH_PREFIX.
      /// </summary>
      private static readonly Dictionary<APIMethod, string> API_METHOD_PATH_MAP;



      // properties

      private static string API_HOSTNAME
      {
        get
        {
          // Debug builds insert ".stage" into the {0} slot, giving
          // "api.stage.market-service.example". Release builds give "api.market-service.example".
          return "api{0}.market-service.example".Sprintf(Debug.isDebugBuild ? ".stage" : string.Empty);
        }
      }



      // static constructor

      static Purchasing()
      {
        API_METHOD_PATH_MAP = new Dictionary<APIMethod, string> {
          { APIMethod.Verify,         "/get/verify" },
          { APIMethod.Purchase,       "/set/purchase" },
          { APIMethod.Restore,        "/set/restore" },
          { APIMethod.TicketConsume,  "/set/ticket/consume" },
        };
      }



      // static methods

      public static void Initialize()
      {
        // 課金システムの初期化

        Manager.InitializeAsObservable().Subscribe((Product[] purchasedProducts) => 
        {
          // Products the store reports at initialization go through the restore path. No publisher
          // is passed, so OnRestoreCallback makes its own Subject that nothing subscribes to, and
          // only the prefs updates have an effect.
          OnRestoreCallback(purchasedProducts);
        });
      }



      /// <summary>
      /// 課金状態の確認を行います
      /// </summary>
      /// <returns>The as observable.</returns>
      public static IObservable<Result> VerifyAsObservable()
      {
        // The request starts here, before the caller subscribes. A Subject does not replay, so
        // subscribers see only what is emitted after they subscribe.
        var _publisher = new UniRx.Subject<Result>();

        SendRequestAsObservable(APIMethod.Verify).Subscribe(
          responseText =>
          {
            var _result = ParseResponse(responseText, "verify");
            // The server timestamp is saved before the status check, so it is recorded for
            // rejected replies as well as successful ones.
            SingletonMonoBehaviour<NativeDeviceManager>.instance.SaveLastRecordedTimestamp(_result.outputTimestamp);

            switch (_result.status)
            {
              case Status.Subscription:
              case Status.FreeTrial:
                DAO.Prefs.Purchasing.PutStatus(_result.status);
                DAO.Prefs.Purchasing.PutExpireTimestamp(_result.expireTimestamp);
                DAO.Prefs.Purchasing.PutTicketRemain(_result.ticketRemain);
                _publisher.OnNext(_result);
                _publisher.OnCompleted();
              break;

              // On a rejected status only the status is stored; the previously cached expiry and
              // ticket count stay in prefs.
              default:
                DAO.Prefs.Purchasing.PutStatus(_result.status);
                _publisher.OnError(new PurchaseException(_result.status, "Responsed status is invalid. [ Method: Verify, Status: {0} ]".Sprintf(_result.status)));
              break;
            }
          },
          e =>
          {
            // HTTP errors are forwarded unwrapped, not as PurchaseException, and DispatchByStatus
            // treats such errors as offline.
            _publisher.OnError(e);
          }
        );

        return _publisher.AsObservable();
      }



      /// <summary>
      /// アイテム購入の観測可能なオブジェクトを返します
      /// </summary>
      /// <returns>The as observable.</returns>
      public static IObservable<Result> PurchaseAsObservable()
      {
        // Buys the first configured product. LINQ First() throws InvalidOperationException if
        // productList is empty.
        return PurchaseAsObservable(InAppPurchaseSetting.instance.productList.First());
      }

      /// <summary>
      /// アイテム購入の観測可能なオブジェクトを返します
      /// </summary>
      /// <returns>The as observable.</returns>
      public static IObservable<Result> PurchaseAsObservable(InAppPurchaseSetting.Product product)
      {
        var _publisher = new UniRx.Subject<Result>();

        // First() takes only the first product the manager reports and then ends the subscription.
        // That product's receipt is then checked with the server, which answers on this subject.
        Manager.instance.PurchaseAsObservable(product).First().Subscribe(
          (purchasedProduct) =>
          {
          OnPurchaseCallback(purchasedProduct, _publisher);
          },
          e =>
          {
            _publisher.OnError(e);
          }
        );

        return _publisher.AsObservable();
      }

      /// <summary>
      /// 購入の復元を行う観測可能なオブジェクトを返します
      /// </summary>
      /// <returns>The as observable.</returns>
      public static IObservable<Result> RestoreAsObservable()
      {
        var _publisher = new UniRx.Subject<Result>();

        // Takes the first batch of restored products only. OnRestoreCallback sends one request per
        // product that has a receipt and reports the results on this subject.
        Manager.instance.RestoreAsObservable().First().Subscribe(
          (purchasedProducts) =>
          {
            OnRestoreCallback(purchasedProducts, _publisher);
          },
          e =>
          {
            _publisher.OnError(e);
          }
        );

        return _publisher.AsObservable();
      }

      /// <summary>
      /// 課金ステータスによってディスパッチを行います
      /// </summary>
      /// <param name="callbackSubscription">Callback subscription.</param>
      /// <param name="callbackFreeTrial">Callback free trial.</param>
      /// <param name="callbackInvalid">Callback invalid.</param>
      /// <param name="callbackOffline">Callback offline.</param>
      public static void DispatchByStatus(Action callbackSubscription, Action callbackFreeTrial, Action callbackInvalid, Action callbackOffline = null)
      {
        // With no offline handler given, a network error dialog is shown instead.
        if (callbackOffline == null)
        {
          callbackOffline = () =>
          {
            ZennoVik.Utilities.UI.ShowNetworkErrorDialog(null, true, "P9", 0, 0);
          };
        }

        // Prefs are consulted first, so no request is sent when they already report a purchase or
        // a free trial.
        if (DAO.Prefs.Purchasing.IsPurchased())
        {
          // 課金が完了している場合のステータス
          callbackSubscription();
        }
        else if (DAO.Prefs.Purchasing.IsFreeTrial())
        {
          // 無料期間中の場合のステータス
          callbackFreeTrial();
        }
        else if (!HTTP.isConnected)
        {
          // ネット未接続時
          callbackOffline();
        }
        else
        {
          // 課金ステータスの検証を行います
          VerifyAsObservable().Subscribe(
            result =>
            {
              // VerifyAsObservable emits only Subscription or FreeTrial and turns every other
              // status into an error, so the default branch is only a guard.
              switch (result.status)
              {
                case Status.Subscription:
                  callbackSubscription();
                break;

                case Status.FreeTrial:
                  callbackFreeTrial();
                break;

                default:
                  callbackInvalid();
                break;
              }
            },
            e =>
            {
              // A PurchaseException means the server answered with a rejected status. Any other
              // error is treated as loss of connectivity.
              if (e is PurchaseException)
              {
                // 無効なスタータスが返却されました
                callbackInvalid();
              }
              else
              {
                // ネット未接続時
                callbackOffline();
              }
            }
          );
        }
      }



      // private static methods

      private static void OnPurchaseCallback(Product purchasedProduct, IObserver<Result> publisher = null)
      {
        // The purchase event is sent before the server check, so it fires even when the server
        // later rejects the receipt.
        SingletonMonoBehaviour<TuneManager>.instance.SendPurchaseEvent(purchasedProduct);
        SendRequestAsObservable(APIMethod.Purchase, 
          new Dictionary<string, object>
          {
            { "product_code", purchasedProduct.definition.storeSpecificId },
            { "receipt", purchasedProduct.receipt },
          }
        ).Subscribe(
          responseText =>
          {
            var _result = ParseResponse(responseText, "purchase");
            SingletonMonoBehaviour<NativeDeviceManager>.instance.SaveLastRecordedTimestamp(_result.outputTimestamp);

            switch (_result.status)
            {
              case Status.Subscription:
              case Status.FreeTrial:
                DAO.Prefs.Purchasing.PutStatus(_result.status);
                DAO.Prefs.Purchasing.PutExpireTimestamp(_result.expireTimestamp);
                DAO.Prefs.Purchasing.PutTicketRemain(_result.ticketRemain);
                // Unlike OnRestoreCallback, this method creates no subject when publisher is null,
                // so callers must supply one.
                publisher.OnNext(_result);
                publisher.OnCompleted();
              break;

              default:
                DAO.Prefs.Purchasing.PutStatus(_result.status);
                publisher.OnError(new PurchaseException(_result.status, "Responsed status is invalid. [ Method: Purchase, Status: {0} ]".Sprintf(_result.status)));
              break;
            }
          },
          e =>
          {
            publisher.OnError(e);
          }
        );
      }

      private static void OnRestoreCallback(Product[] purchasedProducts, IObserver<Result> publisher = null)
      {
        // Holds one pending request per product with a receipt, so all of them can be zipped into
        // a single reply list.
        var _requests = new List<IObservable<string>>();

        if (publisher == null)
        {
          publisher = new UniRx.Subject<Result>();
        }

        // An empty product array is reported as NoSubscription without contacting the server.
        if (purchasedProducts.Length == 0)
        {
          // 課金済み商品が存在しない場合はエラーで返します
          publisher.OnError(new PurchaseException(Status.NoSubscription, "No purchased product found."));
          return;
        }
        else
        {
          foreach (var _purchasedProduct in purchasedProducts)
          {
            // Products without a receipt are skipped. If every product lacks one, the check below
            // reports NoSubscription.
            if (_purchasedProduct.hasReceipt)
            {
              _requests.Add(SendRequestAsObservable(APIMethod.Restore,
                new Dictionary<string, object>
                {
                  { "product_code", _purchasedProduct.definition.storeSpecificId },
                  { "receipt", _purchasedProduct.receipt },
                }
              ));
            }
          }
        }

        // Reached when products exist but none has a receipt.
        if (_requests.Count == 0)
        {
          // 課金済み商品が存在しない場合はエラーで返します
          publisher.OnError(new PurchaseException(Status.NoSubscription, "No purchased product found."));
          return;
        }
          
        // Zip waits until each request has emitted one reply, then emits all replies as one list
        // in request order. If any request fails, the error goes to the error handler instead.
        _requests.Zip().Subscribe(
          responseTextList =>
          {
            // Replies are applied in order, and each one overwrites the cached prefs. For example,
            // replies Subscription then FreeTrial leave FreeTrial's status, expiry and ticket
            // count stored.
            foreach (var _responseText in responseTextList)
            {
              var _result = ParseResponse(_responseText, "restore");
              SingletonMonoBehaviour<NativeDeviceManager>.instance.SaveLastRecordedTimestamp(_result.outputTimestamp);

              switch (_result.status)
              {
                case Status.Subscription:
                case Status.FreeTrial:
                  DAO.Prefs.Purchasing.PutStatus(_result.status);
                  DAO.Prefs.Purchasing.PutExpireTimestamp(_result.expireTimestamp);
                  DAO.Prefs.Purchasing.PutTicketRemain(_result.ticketRemain);
                  publisher.OnNext(_result);
                break;

                default:
                  DAO.Prefs.Purchasing.PutStatus(_result.status);
                  publisher.OnError(new PurchaseException(_result.status, "Responsed status is invalid. [ Method: Restore, Status: {0} ]".Sprintf(_result.status)));
                break;
              }
            }

            // Completion is sent once, after every reply in the list has been handled.
            publisher.OnCompleted();
          },
          e =>
          {
            publisher.OnError(e);
          }
        );
      }

      public static IObservable<Unit> ConsumeTicketAsObservable()
      {
        var _publisher = new UniRx.Subject<Unit>();

        Purchasing.SendRequestAsObservable(APIMethod.TicketConsume).Subscribe(
          responseText => 
          {
            // The ticket reply has its own shape: a top-level "result" flag, "ticket_remain",
            // "output_timestamp" and "error_list". It is therefore read directly, not through
            // ParseResponse.
            var _responseBodyDictionary = Json.Deserialize(responseText) as IDictionary;
            SingletonMonoBehaviour<NativeDeviceManager>.instance.SaveLastRecordedTimestamp((long)_responseBodyDictionary["output_timestamp"]);

            if ((bool)_responseBodyDictionary["result"])
            {
              // MiniJSON returns integers boxed as long, so the value is unboxed as long before
              // narrowing to int.
              DAO.Prefs.Purchasing.PutTicketRemain((int)(long)_responseBodyDictionary["ticket_remain"]);

              _publisher.OnNext(Unit.Default);
              _publisher.OnCompleted();
            }
            else
            {
              var _errorList = _responseBodyDictionary["error_list"] as IList;
              
              // Each error string is raised as its own OnError. A Subject stops after its first
              // error, so subscribers receive only the first.
              foreach (string _error in _errorList)
              {
                _publisher.OnError(new Exception("Failure to consume ticket: [{0}]".Sprintf(_error)));
              }
            }
          },
          e =>
          {
            _publisher.OnError(e);
          }
        );

        return _publisher.AsObservable();
      }

      /// <summary>
      /// サーバがレスポンスした結果の文字列を解析して返します
      /// </summary>
      /// <param name="responseText">Response text.</param>
      /// <param name="rootNodeKey">Root node key.</param>
      private static Result ParseResponse(string responseText, string rootNodeKey)
      {
        // Expects a top-level object holding "output_timestamp" and a node named rootNodeKey with
        // "status", "expire_timestamp" and "ticket_remain". A missing key or a non-integer value
        // makes one of the casts below throw.
        var _responseBody = Json.Deserialize(responseText) as IDictionary;
        var _responseNode = _responseBody[rootNodeKey] as IDictionary;
        var _result = new Result();
        
        // JSON integers arrive as long. For example, "status": 2 is unboxed to 2L, narrowed to 2
        // and cast to FreeTrial.
        _result.status            = (Status)(int)(long)_responseNode["status"];
        _result.expireTimestamp   = (long)_responseNode["expire_timestamp"];
        _result.ticketRemain      = (int)(long)_responseNode["ticket_remain"];
        _result.outputTimestamp   = (long)_responseBody["output_timestamp"];
        return _result;
      }



      /// <summary>
      /// 課金システムの各ﾒｿｯﾄﾞに対応したURIへリクエストを送信します
      /// </summary>
      /// <returns>The response text as observable.</returns>
      /// <param name="apiMethod">API method name.</param>
      static IObservable<string> SendRequestAsObservable(APIMethod apiMethod, Dictionary<string, object> parameters = null, Dictionary<string, string> headers = null)
      {
        if (headers == null)
        {
          headers = new Dictionary<string, string>();
        }

        // Every request carries version "2" in this header, overwriting any value the caller
        // supplied under the same key.
        headers["HTTP_X_MARKET_API_VERSION"] = "2";
        return ObservableHTTP.Post(CreateURL(apiMethod), parameters, headers);
      }

      // 課金システムの各ﾒｿｯﾄﾞに対応したURLを返します
      static string CreateURL(APIMethod apiMethod)
      {
        // Joins protocol, host, prefix and method path. For example, Restore in a debug build
        // yields https, the stage host, the prefix, then "/set/restore".
        return "{0}://{1}{2}{3}".Sprintf(API_PROTOCOL, API_HOSTNAME, API_PATH_PREFIX, API_METHOD_PATH_MAP[apiMethod]);
      }
    }




    /// <summary>
    /// Fetches resource update lists for one content type from the market API and relays the
    /// updates through a Subject.
    /// </summary>
    public class Resource : Base
    {
      public enum ContentType
      {
        Tower = 1,
        Cake = 2,
        Ice = 3,
        Cookie = 4,
        Movie = 5,
        LunchPlate = 6,
      }

      const string API_PROTOCOL = "https";
      const string API_METHOD_PATH = "/ja_JP/DradavanHelloKittyLab/get/resource/list";

      /// <summary>
      /// Looked up with !Debug.isDebugBuild, so release builds use the production host and debug
      /// builds use the stage host.
      /// </summary>
      static readonly Dictionary<bool, string> API_HOSTNAME_MAP = new Dictionary<bool, string>
      {
        { true, "api.market-service.example" },
        { false, "api.stage.market-service.example" }
      };

      /// <summary>
      /// The floor named "Main" maps to Tower; the others map to the type of the same name.
      /// GetContentTypeByFloorName throws KeyNotFoundException for any name not listed.
      /// </summary>
      static readonly Dictionary<string, ContentType> FLOOR_NAME_CONTENT_TYPE_MAP = new Dictionary<string, ContentType>
      {
        { "Main", ContentType.Tower},
        { "Cake", ContentType.Cake},
        { "Ice", ContentType.Ice},
        { "Cookie", ContentType.Cookie},
        { "Movie", ContentType.Movie},
        { "LunchPlate", ContentType.LunchPlate},
      };

      public static IObservable<ResourceInformationList.UpdateInformation> UpdateResourceList(ContentType contentType)
      {
        var publisher = new UniRx.Subject<ResourceInformationList.UpdateInformation>();

        var parameters = new Dictionary<string, object> {{ "content_type", (int)contentType}};
        // -1 means no retrieve timestamp is stored. In that case "last_retrieve_timestamp" is left
        // out of the request.
        var value = DAO.Prefs.GameDataMain.GetResourceListRetrieveTimestamp(contentType);
        if (value != -1)
        {
          parameters.Add("last_retrieve_timestamp", value);
        }

        ResourceInformationList.instance.UpdateAsObservable(
          "{0}://{1}{2}".Sprintf(API_PROTOCOL, API_HOSTNAME_MAP[!Debug.isDebugBuild], API_METHOD_PATH), 
          parameters
        ).Subscribe(
          (updateInformation) =>
          {
            publisher.OnNext(updateInformation);
          },
          (exception) =>
          {
            // Errors are logged before being forwarded, so they show in the log even if no
            // subscriber handles them.
            Debug.LogException(exception);
            publisher.OnError(exception);
          }
        );

        return publisher.AsObservable();
      }

      public static ContentType GetContentTypeByFloorName(string floorName)
      {
        return FLOOR_NAME_CONTENT_TYPE_MAP[floorName];
      }
    }




    /// <summary>
    /// Singleton holding the result screen's characters, correct-answer state, default BGM name and
    /// button callbacks. These are valid only after Initialize.
    /// </summary>
    public class Result : Base
    {
      static Result _instance;

      public enum CorrectState
      {
        Unknown = -1,
        Nothing = 0,
        One = 1,
        Two = 2,
        Three = 3,
      }

      public enum Chara
      {
        Unknown         = 0,
        Hellokitty      = 1,
        Mimmy           = 2,
        Cinnamon        = 3,
        Kuromi          = 4,
        Keroppi         = 5,
        Badtzmaru       = 6,
        Mysweetpiano    = 7,
        Mymelody        = 8,
        Pompompurin     = 9,
        Kiki            = 10,
        Lala            = 11,
      }

      public delegate void OnTapButtonEnd();
      public delegate void OnTapButtonReplay();

      /// <summary>
      /// Starts as Unknown, which keeps IsInitialized false until Initialize supplies a real state.
      /// </summary>
      CorrectState _correctState = CorrectState.Unknown;
      List<Chara> _resultCharaList = new List<Chara>();
      string _defaultBgmName = string.Empty;
      OnTapButtonEnd _onTapButtonEnd;
      OnTapButtonReplay _onTapButtonReplay;

      /// <summary>
      /// The constructor is private, so the instance property is the only way to get an object.
      /// </summary>
      Result () {}

      public CorrectState correctState
      {
        get { return _correctState; }
      }

      public List<Chara> resultCharaList
      {
        get { return _resultCharaList; }
      }

      public string defaultBgmName
      {
        get { return _defaultBgmName; }
      }

      public OnTapButtonEnd onTapButtonEnd
      {
        get { return _onTapButtonEnd; }
      }

      public OnTapButtonReplay onTapButtonReplay
      {
        get { return _onTapButtonReplay; }
      }

      /// <summary>
      /// Created on first access and reused afterwards; state from an earlier Initialize persists
      /// until the next call.
      /// </summary>
      public static Result instance
      {
        get
        {
          if (_instance == null)
          {
            _instance = new Result();
          }
          return _instance;
        }
      }

      /// <summary>
      /// 初期化
      /// </summary>
      /// <param name="resultCharaList">Result chara list.</param>
      /// <param name="correctState">Correct state.</param>
      /// <param name="defaultBgmName">Default bgm name.</param>
      /// <param name="onTapButtonEnd">On tap button end.</param>
      /// <param name="onTapButtonReplay">On tap button replay.</param>
      public void Initialize(List<Chara> resultCharaList, CorrectState correctState, string defaultBgmName, OnTapButtonEnd onTapButtonEnd, OnTapButtonReplay onTapButtonReplay)
      {
        // The list is stored by reference, so later changes the caller makes to it show through
        // resultCharaList.
        _resultCharaList = resultCharaList;
        _correctState = correctState;
        _defaultBgmName = defaultBgmName;
        _onTapButtonEnd = onTapButtonEnd;
        _onTapButtonReplay = onTapButtonReplay;
      }

      public bool IsInitialized()
      {
        // Requires a non-empty character list, a state other than Unknown, and both callbacks. The
        // BGM name is not checked.
        return _resultCharaList.Count > 0 && _correctState != CorrectState.Unknown && _onTapButtonEnd != null && _onTapButtonReplay != null;
      }
    }

    /// <summary>
    /// Singleton holding whether a stamp was obtained. IsInitialized always returns true, even
    /// before Initialize is called.
    /// </summary>
    public class Reward : Base
    {
      static Reward _instance;

      public const int REWARD_GET_RATIO = 5;
      public const int REWARD_NUM_IN_PAGE = 5;
      bool _isGetStamp = false;

      Reward () {}

      public bool isGetStamp
      {
        get { return _isGetStamp; }
      }

      public static Reward instance
      {
        get
        {
          if (_instance == null)
          {
            _instance = new Reward();
          }
          return _instance;
        }
      }

      /// <summary>
      /// 初期化
      /// </summary>
      /// <param name="isGetStamp">Is get stamp.</param>
      public void Initialize(bool isGetStamp)
      {
        _isGetStamp = isGetStamp;
      }

      public bool IsInitialized()
      {
        return true;
      }
    }

    /// <summary>
    /// Singleton for the subject screen. It holds the sprite sheet and title voice names, picks one
    /// random item per board, and builds the callback that leaves this screen.
    /// </summary>
    public class Subject : Base
    {
      static Subject _instance;

      public delegate void OnToggleNextContainer();

      string _spriteSheetName = string.Empty;
      string _titleCallVoiceName = string.Empty;
      List<string> _selectedItemList = new List<string>();
      SubjectItems _subjectItems;
      OnToggleNextContainer _onToggleNextContainer;

      Subject () {}

      public string spriteSheetName
      {
        get { return _spriteSheetName; }
      }

      public string titleCallVoiceName
      {
        get { return _titleCallVoiceName; }
      }

      public OnToggleNextContainer onToggleNextContainer
      {
        get { return _onToggleNextContainer; }
      }

      public static Subject instance
      {
        get
        {
          if (_instance == null)
          {
            _instance = new Subject();
          }
          return _instance;
        }
      }

      /// <summary>
      /// NextContainer fixes which container the toggle callback switches to from the Subject
      /// container. The method returns the internal list itself, so a later Initialize clears and
      /// refills the list earlier callers hold.
      /// </summary>
      public List<string> Initialize <NextContainer> (string spriteSheetName, string titleCallVoiceName, SubjectItems subjectItems) where NextContainer : ZennoVik.Assemblies.Core.Container
      {
        _selectedItemList.Clear();
        _spriteSheetName = spriteSheetName;
        _titleCallVoiceName = titleCallVoiceName;
        _subjectItems = subjectItems;
        _onToggleNextContainer = () =>
        {
          ZennoVik.Assemblies.Core.TransitionRoot<Assemblies.Common.Transition.Container>.currentRoot.ToggleContainer<NextContainer, Assemblies.Common.Subject.Container>();
        };

        // Every board list must be non-empty for Range(0, Count) to pick an index.
        var add = _subjectItems.board1ItemList[RandomController.Range(0, _subjectItems.board1ItemList.Count)];
        _selectedItemList.Add(add);

        add = string.Empty;
        // Uses reference equality, so repeats are rejected only when the same list instance serves
        // two boards. Separate lists with equal contents may repeat. The retry needs at least two
        // distinct items in the list to finish.
        if (_subjectItems.board1ItemList == _subjectItems.board2ItemList)
        {
          do
          {
            add = _subjectItems.board2ItemList[RandomController.Range(0, _subjectItems.board2ItemList.Count)];
          } while (add == _selectedItemList[0]);
        }
        else
        {
          add = _subjectItems.board2ItemList[RandomController.Range(0, _subjectItems.board2ItemList.Count)];
        }
        _selectedItemList.Add(add);

        add = string.Empty;
        // When all three boards share one list, the third pick must differ from both earlier
        // picks, which needs at least three distinct items. When only board 1 matches, it must
        // differ from the first pick.
        if (_subjectItems.board1ItemList == _subjectItems.board3ItemList)
        {
          if (_subjectItems.board2ItemList == _subjectItems.board3ItemList)
          {
            do
            {
              add = _subjectItems.board3ItemList[RandomController.Range(0, _subjectItems.board3ItemList.Count)];
            } while (add == _selectedItemList[0] || add == _selectedItemList[1]);
          }
          else
          {
            do
            {
              add = _subjectItems.board3ItemList[RandomController.Range(0, _subjectItems.board3ItemList.Count)];
            } while (add == _selectedItemList[0]);
          }
        }
        else if (_subjectItems.board2ItemList == _subjectItems.board3ItemList)
        {
          // Board 3 shares only board 2's list, so only a repeat of the second pick is rejected.
          do
          {
            add = _subjectItems.board3ItemList[RandomController.Range(0, _subjectItems.board3ItemList.Count)];
          } while (add == _selectedItemList[1]);
        }
        else
        {
          add = _subjectItems.board3ItemList[RandomController.Range(0, _subjectItems.board3ItemList.Count)];
        }
        _selectedItemList.Add(add);

        // Always holds exactly three items, in board order 1, 2, 3.
        return _selectedItemList;
      }

      public List<string> GetSelectedItemList()
      {
        return (_selectedItemList);
      }

      public string GetSubjectItemName(int index)
      {
        // Valid indices are 0 to 2 after Initialize. Before that the list is empty and any index
        // throws ArgumentOutOfRangeException.
        return _selectedItemList[index];
      }

      public bool IsInitialized()
      {
        // The name checks come first and short-circuit. Before Initialize the struct's lists are
        // null, but the empty sprite name stops evaluation before they are touched.
        return _spriteSheetName.Length > 0 && _titleCallVoiceName.Length > 0 && _subjectItems.board1ItemList.Count > 0 && _subjectItems.board2ItemList.Count > 0 && _subjectItems.board3ItemList.Count > 0;
      }

      public struct SubjectItems
      {
        public List<string> board1ItemList;
        public List<string> board2ItemList;
        public List<string> board3ItemList;

        /// <summary>
        /// Exclusions are removed from the passed lists in place, changing the caller's lists.
        /// List.Remove deletes only the first occurrence of each excluded item.
        /// </summary>
        public SubjectItems(List<string> board1ItemList, List<string> board2ItemList, List<string> board3ItemList, List<string> exclusions1 = null, List<string> exclusions2 = null, List<string> exclusions3 = null)
        {
          this.board1ItemList = board1ItemList;
          this.board2ItemList = board2ItemList;
          this.board3ItemList = board3ItemList;

          if (exclusions1 != null)
          {
            foreach (var item in exclusions1)
            {
              this.board1ItemList.Remove(item);
            }
          }

          if (exclusions2 != null)
          {
            foreach (var item in exclusions2)
            {
              this.board2ItemList.Remove(item);
            }
          }

          if (exclusions3 != null)
          {
            foreach (var item in exclusions3)
            {
              this.board3ItemList.Remove(item);
            }
          }
        }
      }
    }

    /// <summary>
    /// Singleton holding the shooting star setting for transitions. It starts at None because the
    /// constructor calls Initialize.
    /// </summary>
    public class Transition : Base
    {
      static Transition _instance;

      public enum UseShootingStar
      {
        Random50, Random25, Random75, Always, None
      }

      UseShootingStar _useShootingStar = UseShootingStar.None;

      Transition()
      {
        Initialize();
      }

      // properties

      public UseShootingStar useShootingStar
      {
        get { return _useShootingStar; }
        set { _useShootingStar = value; }
      }

      public static Transition instance
      {
        get
        {
          if (_instance == null)
          {
            _instance = new Transition();
          }
          return _instance;
        }
      }

      /// <summary>
      /// Resets the setting to None. Callers that need another value set useShootingStar after
      /// calling this.
      /// </summary>
      public void Initialize()
      {
        _useShootingStar = UseShootingStar.None;
      }
    }
  }
}
