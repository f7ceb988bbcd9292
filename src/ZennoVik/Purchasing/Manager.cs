/*
 * Wraps Unity IAP in a singleton component that reports results as UniRx observables. Creating the
 * component runs Initialize, which registers every product from InAppPurchaseSetting with
 * per-store ids and starts UnityPurchasing. The store then calls back OnInitialized,
 * ProcessPurchase or one of the failure methods, and each of these pushes into one of three
 * Subject fields. Callers get those subjects as observables from InitializeAsObservable,
 * PurchaseAsObservable and RestoreAsObservable, and Confirm hands a product back to the store
 * controller.
 */
using ZennoVik.Settings;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace ZennoVik.Purchasing
{
    public class Manager : ZennoVik.Libraries.SingletonMonoBehaviour<Manager>, IStoreListener
    {
        #region Public Methods

        public static IObservable<Product[]> InitializeAsObservable(Action<Manager> onInitialized = null)
        {
            var publisherInitialize = new Subject<Product[]>();

            // Install runs its callback only once per instance, so only the subject from the first
            // call is attached. This Install call also creates the component, whose Initialize has
            // already started UnityPurchasing by the time the callback swaps the subject in.
            Install((x) =>
            {
                x._publisherInitialize = publisherInitialize;

                if (null != onInitialized)
                {
                    onInitialized(x);
                }
            });

            return publisherInitialize.AsObservable();
        }

        public IObservable<Product> PurchaseAsObservable(string productId)
        {
            // Matches on the setting entry's name, which is also the product id registered with
            // the builder in Initialize.
            InAppPurchaseSetting.Product product = InAppPurchaseSetting.instance.productList.Find(entry =>
            {
                return entry.name == productId;
            });

            // If the found entry's name is empty, null is returned instead of an observable.
            if (!string.IsNullOrEmpty(product.name))
            {
                return PurchaseAsObservable(product);
            }

            return null;
        }


        public IObservable<Product> PurchaseAsObservable(InAppPurchaseSetting.Product product)
        {
            // Each purchase replaces the subject, so a later call detaches observers of an earlier
            // purchase from any further results.
            this._publisherPurchase = new Subject<Product>();

            var productItem = _storeController.products.WithID(product.name);
            // If the controller has no product with that id, no purchase starts and the returned
            // observable never emits.
            if (null != productItem)
            {
                _storeController.InitiatePurchase(productItem);
            }

            return this._publisherPurchase.AsObservable();
        }

        public IObservable<Product[]> RestoreAsObservable()
        {
            if (!hasInitialized)
            {
                Debug.LogError("Unity IAP has not been initialized.");
                return null;
            }

            this._publisherRestore = new Subject<Product[]>();

            // On success the observable receives all of the controller's products, not only the
            // restored ones; on failure it ends with an error.
            _appleExtensions.RestoreTransactions((result) =>
            {
                if (result)
                {
                    this._publisherRestore.OnNext(_storeController.products.all);
                    this._publisherRestore.OnCompleted();
                }
                else
                {
                    this._publisherRestore.OnError(new Exception("UnityPurchasing raise any error on restore."));
                }
            });

            return this._publisherRestore.AsObservable();
        }

        #endregion

        #region Lifecycle Methods

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Completing the subjects ends every open observable when the component is destroyed.
            this._publisherInitialize.OnCompleted();
            this._publisherPurchase.OnCompleted();
            this._publisherRestore.OnCompleted();
        }

        protected override void Initialize()
        {
            base.Initialize();

            // デバッグ版で動作した時にそのままになる。
            // Xiaomi版でデバッグビルドができないので、codeのコンパイル切り替えを使わないようにした。
            // GooglePlayアプリ内課金の審査終わっているので、更新時は気をつける。
            var snffix = Debug.isDebugBuild ? ".debug" : string.Empty;

            // Unity
            StandardPurchasingModule module = StandardPurchasingModule.Instance();
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

            builder.Configure<IGooglePlayConfiguration>().SetPublicKey(InAppPurchaseSetting.instance.googlePlayPublicKey);

            foreach (var item in InAppPurchaseSetting.instance.productList)
            {
                // Only the Google Play id is altered: it is lower-cased and suffixed, so
                // "Coins100" becomes "coins100.debug" in a debug build and "coins100" otherwise.
                builder.AddProduct(item.name, item.productType, new IDs() {
                    { item.nameAppleAppStore, AppleAppStore.Name },
                    { item.nameMacAppStore, MacAppStore.Name },
                    { item.nameGooglePlayStore.ToLower() + snffix, GooglePlay.Name },
                    { item.nameWindowsStore, WinRT.Name },
                });
            }

            // Initialization finishes through the IStoreListener callbacks on this object, either
            // OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// [UnityPurchase] Called when Unity IAP is ready to make purchases.
        /// </summary>
        /// <param name="controller">The store controller</param>
        /// <param name="extensions">The store-specific Unity IAP extensions</param>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this._storeController = controller;
            // RestoreAsObservable later goes through this Apple extension.
            this._appleExtensions = extensions.GetExtension<IAppleExtensions>();

            // Set before the subjects are signalled, so observers reacting to initialization
            // already see hasInitialized as true.
            this.hasInitialized = true;

            // initialize publisher
            this._publisherInitialize.OnNext(controller.products.all);
            this._publisherInitialize.OnCompleted();

            // restore if exists transaction 
            if (null != controller.products.all)
            {
                // Products that already hold a receipt when the store comes up are pushed to the
                // restore subject. That is the field's initial subject unless RestoreAsObservable
                // has replaced it, and nothing is emitted when no product has a receipt.
                var list = new System.Collections.Generic.List<Product>();
                foreach (var item in controller.products.all)
                {
                    if (item.hasReceipt)
                    {
                        list.Add(item);
                    }
                }
                if (0 < list.Count)
                {
                    this._publisherRestore.OnNext(list.ToArray());
                    this._publisherRestore.OnCompleted();
                }
            }
        }

        /// <summary>
        /// [UnityPurchase] Called when a purchase completes.
        /// </summary>
        /// <param name="e">Purchase event</param>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // e.purchasedProduct.hasReceiptは、StoreControllerにレシート情報として同期される。
            // 引数として受け渡されたインスタンスではレシートが保持されない。

            this._publisherPurchase.OnNext(e.purchasedProduct);
            this._publisherPurchase.OnCompleted();

            // Returning Complete tells Unity IAP the purchase is finished, so it is not kept
            // pending for a later ConfirmPendingPurchase call.
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// [UnityPurchase] Called when Unity IAP encounters an unrecoverable initialization error.
        /// </summary>
        /// <param name="error">The initialization error</param>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            this._publisherInitialize.OnError(new Exception(StringExtension.Sprintf("UnityPurchasing raise any error on initialize: [Reason: {0}]", error.ToString())));
        }

        /// <summary>
        /// [UnityPurchase] Called when a purchase fails.
        /// </summary>
        /// <param name="item">The item attempted to be purchased</param>
        /// <param name="r">The failure reason. This reason will never be PurchaseFailureReason.UserCancelled, as that is not considered an "error" per se.</param>
        public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
        {
            // The error message includes the item's store-specific id and the failure reason.
            this._publisherPurchase.OnError(new Exception(StringExtension.Sprintf("UnityPurchasing raise any error on purchase: [Item: {0}, Reason: {1}]", item.definition.storeSpecificId, r.ToString())));
        }

        #endregion

        #region Bridge Methods

        /// <summary>
        /// 課金を完了する
        /// </summary>
        /// <param name="item"></param>
        public void Confirm(Product item)
        {
            // Passes the product to the controller stored in OnInitialized.
            this._storeController.ConfirmPendingPurchase(item);
        }

        #endregion

        #region Field Property

        private bool _hasInitialized = false;
        public bool hasInitialized
        {
            get
            {
                return this._hasInitialized;
            }
            set
            {
                if (this._hasInitialized != value)
                {
                    this._hasInitialized = value;
                }
            }
        }
        private IStoreController _storeController;
        private IAppleExtensions _appleExtensions;

        /// <summary>
        /// [UnityPurchase] Called when IAP is initialized
        /// </summary>
        private Subject<Product[]> _publisherInitialize = new Subject<Product[]>();

        /// <summary>
        /// [UnityPurchase] Called when a purchase completes.
        /// </summary>
        private Subject<Product> _publisherPurchase = new Subject<Product>();

        /// <summary>
        /// [UnityPurchase]  Called when called restore.
        /// </summary>
        private Subject<Product[]> _publisherRestore = new Subject<Product[]>();

        #endregion
    }
}
