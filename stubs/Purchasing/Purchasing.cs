// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that offers the products added, unpriced and unpaid unless a test says otherwise.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { UserCancelled }
	public enum InitializationFailureReason { } // never raised: the stand-in store always starts

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : class;
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public void AddProduct(string id, ProductType type) { products.Add(new Product(id)); }
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
	}

	public class ProductMetadata
	{
		public decimal localizedPrice;
		public string localizedPriceString;
		public string isoCurrencyCode;
	}

	public class Product
	{
		public readonly ProductDefinition definition;
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }

		/// <summary>The price a test set in UnityPurchasing.Prices, or none.</summary>
		public ProductMetadata metadata
		{
			get { ProductMetadata m; return UnityPurchasing.Prices.TryGetValue(definition.id, out m) ? m : new ProductMetadata(); }
		}

		internal Product(string id) { definition = new ProductDefinition { id = id, storeSpecificId = id }; }
	}

	public class ProductCollection
	{
		readonly List<Product> all;
		internal ProductCollection(List<Product> all) { this.all = all; }
		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public readonly Product purchasedProduct;
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public static class UnityPurchasing
	{
		/// <summary>Test switch: the next InitiatePurchase is paid; it turns itself off then.</summary>
		public static bool PayNextPurchase;
		/// <summary>Test switch: prices by product id; a product missing here has no price.</summary>
		public static readonly Dictionary<string, ProductMetadata> Prices = new Dictionary<string, ProductMetadata>();

		/// <summary>Answers at once: every product added is on sale.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store(listener, new ProductCollection(builder.products));
			listener.OnInitialized(store, store);
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		public ProductCollection products { get; private set; }

		public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

		/// <summary>Answers on the next frame: failed unless PayNextPurchase was set, else a receipt and ProcessPurchase.</summary>
		public void InitiatePurchase(Product product)
		{
			bool paid = UnityPurchasing.PayNextPurchase;
			UnityPurchasing.PayNextPurchase = false;
			Debug.Log("Store: purchase of " + product.definition.id + (paid ? " paid" : " not paid"));
			Player.RunNextFrame(() =>
			{
				if (!paid)
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
					return;
				}
				product.receipt = Security.StoreReceipt.Write(product.definition.id);
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			});
		}

		public T GetExtension<T>() where T : class { return this as T; }

		/// <summary>Nothing to restore: the callback alone, on the next frame.</summary>
		public void RestoreTransactions(Action<bool> callback) { Player.RunNextFrame(() => callback(true)); }
	}
}
