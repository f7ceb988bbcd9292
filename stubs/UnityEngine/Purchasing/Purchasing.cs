// Stand-in for Unity IAP (UnityEngine.Purchasing; engine and store not available). The store initializes on the
// next frame with the configured products, none holding a receipt. A purchase fails (PaymentDeclined) and a
// restore finds nothing, unless a test's own FakeStore call (stand-in only) says otherwise. Nothing reports a
// purchase on its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension {
	public interface IPurchasingModule { }
	public interface IStoreConfiguration { }
	public interface IStoreExtension { }
}

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class MacAppStore { public const string Name = "MacAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class WinRT { public const string Name = "WinRT"; }

	public interface IStoreListener {
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}
	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
	}
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

	public class ProductDefinition {
		public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
	}

	public class Product {
		internal Product(ProductDefinition definition) { this.definition = definition; }
		public ProductDefinition definition { get; }
		public string receipt { get; internal set; }
		public bool hasReceipt => !string.IsNullOrEmpty(receipt);
	}

	public class ProductCollection {
		internal ProductCollection(Product[] all) { this.all = all; }
		public Product[] all { get; }
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs {
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
		public Product purchasedProduct { get; }
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>> {
		readonly Dictionary<string, string> storeToId = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (var s in stores) storeToId[s] = id; }
		internal string For(string store) => storeToId.TryGetValue(store, out var id) ? id : null;
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => storeToId.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class StandardPurchasingModule : IPurchasingModule {
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() => instance;
		/// <summary>
		/// Fixed to Google Play here, unlike Unity, whose module picks the store from the platform,
		/// so AddProduct always takes the Google Play id from IDs.
		/// </summary>
		internal string storeName => GooglePlay.Name;
	}

	public class ConfigurationBuilder {
		readonly StandardPurchasingModule module;
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		ConfigurationBuilder(IPurchasingModule module) { this.module = module as StandardPurchasingModule ?? StandardPurchasingModule.Instance(); }
		/// <summary>
		/// The modules in rest are ignored; only first is kept.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder(first);
		/// <summary>
		/// Always builds a Google Play configuration, so any other requested T throws
		/// InvalidCastException; Unity instead looks up the configuration for T.
		/// </summary>
		public T Configure<T>() where T : IStoreConfiguration => (T)(object)new GooglePlayConfiguration();
		// the type may be the caller's own product-type enum: it is matched by name
		public ConfigurationBuilder AddProduct(string id, Enum type) => AddProduct(id, type, null);
		public ConfigurationBuilder AddProduct(string id, Enum type, IDs storeIDs) {
			// If the name matches no ProductType, TryParse leaves t at Consumable; Unity's
			// AddProduct takes a ProductType itself.
			Enum.TryParse(type.ToString(), out ProductType t);
			products.Add(new ProductDefinition(id, storeIDs?.For(module.storeName) ?? id, t));
			return this;
		}
		class GooglePlayConfiguration : IGooglePlayConfiguration { public void SetPublicKey(string key) { } }
	}

	public static class UnityPurchasing {
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
			var store = new FakeStore.Store(listener, builder.products.Select(d => new Product(d)).ToArray());
			NextFrame.Post(() => listener.OnInitialized(store, store));
		}
	}

	// stand-in only: what a test's store answers next
	public static class FakeStore {
		static readonly Queue<string> purchaseReceipts = new Queue<string>();
		static readonly List<(string productId, string receipt)> restoreReceipts = new List<(string, string)>();
		static FakeStore() { PlayerLoop.resetting += Clear; }

		// tests only: the next purchase succeeds; ProcessPurchase gets the product holding this receipt
		public static void NextPurchaseSucceeds(string receipt) { purchaseReceipts.Enqueue(receipt); }
		// tests only: the next restore finds this product holding this receipt (ProcessPurchase is called for it)
		public static void NextRestoreFinds(string productId, string receipt) { restoreReceipts.Add((productId, receipt)); }
		public static void Clear() { purchaseReceipts.Clear(); restoreReceipts.Clear(); }

		internal class Store : IStoreController, IExtensionProvider, IAppleExtensions {
			readonly IStoreListener listener;
			public Store(IStoreListener listener, Product[] products) { this.listener = listener; this.products = new ProductCollection(products); }
			public ProductCollection products { get; }
			public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;
			public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));
			public void InitiatePurchase(Product product) {
				if (product == null) return;
				string receipt = purchaseReceipts.Count > 0 ? purchaseReceipts.Dequeue() : null;
				NextFrame.Post(() => {
					if (receipt == null) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
					Grant(product, receipt);
				});
			}
			/// <summary>
			/// Does nothing here; in Unity this tells the store that a Pending purchase is
			/// finished.
			/// </summary>
			public void ConfirmPendingPurchase(Product product) { }
			public void RestoreTransactions(Action<bool> callback) {
				var found = restoreReceipts.ToArray();
				restoreReceipts.Clear();
				NextFrame.Post(() => {
					foreach (var (id, receipt) in found) if (products.WithID(id) is Product p) Grant(p, receipt);
					callback?.Invoke(true);
				});
			}
			void Grant(Product product, string receipt) {
				product.receipt = receipt;
				// The returned result is ignored, so a Pending answer is never delivered again,
				// unlike Unity, which keeps the purchase pending and reports it again until it is
				// confirmed.
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}
	}
}
