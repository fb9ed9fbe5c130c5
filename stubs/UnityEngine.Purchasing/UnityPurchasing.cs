// Stand-in for Unity IAP's store (UnityPurchasing): lists the configured products unpaid, priced from catalogue.txt; purchases fail as unpaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		static Store store;                                      // the store answered last; null until then and after Host.Reset
		static readonly List<Action> due = new List<Action>();   // the store's answers, given before the next Update

		static UnityPurchasing()
		{
			Host.BeforeUpdate += () => { Action[] now = due.ToArray(); due.Clear(); foreach (Action a in now) a(); };
			Host.Resetting += () => { store = null; due.Clear(); };
		}

		internal static string StoreName
		{
			get { return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer ? AppleAppStore.Name : GooglePlay.Name; }
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// The store's data: "productId price currency" lines, read from catalogue.txt beside this assembly.
			var prices = new Dictionary<string, ProductMetadata>();
			string file = Path.Combine(Path.GetDirectoryName(typeof(UnityPurchasing).Assembly.Location), "UnityEngine.Purchasing", "catalogue.txt");
			foreach (string line in File.ReadAllLines(file)) {
				string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (f.Length < 3 || f[0].StartsWith("#")) continue;
				decimal price = decimal.Parse(f[1], CultureInfo.InvariantCulture);
				prices[f[0]] = new ProductMetadata(price.ToString("0.00", CultureInfo.InvariantCulture) + " " + f[2], f[2], price);
			}
			var products = builder.products.ConvertAll(d => {
				ProductMetadata m;
				return new Product(d, prices.TryGetValue(d.id, out m) ? m : new ProductMetadata("", "", 0m), true, false);
			});
			var s = new Store { listener = listener, products = new ProductCollection(products.ToArray()) };
			due.Add(() => { store = s; listener.OnInitialized(s, s); });
		}

		// Test hook, the only way anything is bought: the store marks the product paid and tells the app.
		public static void TestMarkBought(string productId)
		{
			if (store == null) throw new InvalidOperationException("no store has been initialised");
			Product p = store.products.WithID(productId);
			if (p == null) throw new ArgumentException("the store has no product " + productId);
			p.hasReceipt = true;
			store.listener.ProcessPurchase(new PurchaseEventArgs(p));
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			// Nobody pays here, so a purchase is declined.
			public void InitiatePurchase(Product product) { due.Add(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined)); }

			public T GetExtension<T>() where T : IStoreExtension { return this is T ? (T)(object)this : default(T); }

			// Restoring hands the app again every product already paid for, then reports success.
			public void RestoreTransactions(Action<bool> callback)
			{
				due.Add(() => {
					foreach (Product p in products.all) if (p.hasReceipt) listener.ProcessPurchase(new PurchaseEventArgs(p));
					callback(true);
				});
			}
		}
	}
}
