// Stand-in for Unity IAP's configuration and product types (UnityEngine.Purchasing): builder, store ids, products, listener interfaces.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }
	/// <summary>
	/// Has no members in this stub, unlike Unity IAP, where it lists reasons such as
	/// PurchasingUnavailable and NoProductsAvailable.
	/// </summary>
	public enum InitializationFailureReason { }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum PurchaseProcessingResult { Complete }

	public interface IPurchasingModule {}
	public interface IStoreExtension {}
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		StandardPurchasingModule() {}
		public static StandardPurchasingModule Instance() { return instance; }
	}

	public class AppleAppStore { public const string Name = "AppleAppStore"; }
	public class GooglePlay { public const string Name = "GooglePlay"; }

	// A product's id in each store: store name -> store-specific id.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string store in stores) byStore[store] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		ConfigurationBuilder() {}

		/// <summary>
		/// Both module arguments are ignored in this stub, unlike Unity IAP, where the modules
		/// supply the stores that the configured products are bought from.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		// The store-specific id is the one given for the store of the platform running (the id itself if none given).
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId;
			if (storeIDs == null || !storeIDs.byStore.TryGetValue(UnityPurchasing.StoreName, out storeId)) storeId = id;
			products.Add(new ProductDefinition(id, storeId, type));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
		public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public string isoCurrencyCode { get; private set; }
		public decimal localizedPrice { get; private set; }
		public ProductMetadata(string priceString, string currencyCode, decimal price) { localizedPriceString = priceString; isoCurrencyCode = currencyCode; localizedPrice = price; }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
		public bool hasReceipt { get; internal set; }
		public Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase, bool hasReceipt)
		{
			this.definition = definition; this.metadata = metadata; this.availableToPurchase = availableToPurchase; this.hasReceipt = hasReceipt;
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }
		internal ProductCollection(Product[] all) { this.all = all; }
		public Product WithID(string id) { return Array.Find(all, p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}
}
