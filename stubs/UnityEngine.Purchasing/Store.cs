// Stand-in for Unity IAP (UnityEngine.Purchasing: UnityPurchasing, ConfigurationBuilder,
// StandardPurchasingModule, IStoreListener, IStoreController, IExtensionProvider, IAppleExtensions,
// PurchaseEventArgs and the result enums). A store that never takes payment: initialization succeeds
// at once with the products the game registered; a purchase the game starts fails at the next player-loop
// update with PaymentDeclined; restoring transactions restores nothing. Only a test's own call to
// TestPurchases.CompletePurchase makes a purchase succeed.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	public enum FakeStoreUIMode
	{
		StandardUser
	}

	/// <summary>Set-up never fails here.</summary>
	public enum InitializationFailureReason
	{
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static StandardPurchasingModule s_instance;

		private StandardPurchasingModule()
		{
		}

		public FakeStoreUIMode useFakeStoreUIMode { get; set; }

		public static StandardPurchasingModule Instance()
		{
			return s_instance ??= new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> ProductIds = new List<string>();

		private ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			ProductIds.Add(id);
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>The store of the last Initialize; TestPurchases completes purchases in it.</summary>
		internal static Store Current { get; private set; }

		/// <summary>Answers at once: the listener's OnInitialized gets a store holding the builder's products.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var products = new List<Product>();
			foreach (string id in builder.ProductIds)
			{
				products.Add(new Product(new ProductDefinition(id, id), new ProductMetadata(Store.PriceString)));
			}
			Current = new Store(listener, new ProductCollection(products));
			listener.OnInitialized(Current, Current);
		}
	}

	internal sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		/// <summary>The price the store shows for every product (what Unity's fake store shows).</summary>
		internal const string PriceString = "$0.01";

		private static readonly List<(Store Store, Product Product)> s_pending = new List<(Store, Product)>();

		static Store()
		{
			EngineLoop.Updated += FailPendingPurchases;
			EngineLoop.Resetting += s_pending.Clear;
		}

		internal Store(IStoreListener listener, ProductCollection products)
		{
			Listener = listener;
			this.products = products;
		}

		internal IStoreListener Listener { get; }

		public ProductCollection products { get; }

		/// <summary>The purchase waits for the next player-loop update (EngineLoop.Updated), and then fails with PaymentDeclined.</summary>
		public void InitiatePurchase(Product product)
		{
			s_pending.Add((this, product));
		}

		/// <summary>Takes a waiting purchase of that product out of the queue, if there is one.</summary>
		internal void RemovePending(string productId)
		{
			int index = s_pending.FindIndex(p => p.Store == this && p.Product.definition.id == productId);
			if (index >= 0)
			{
				s_pending.RemoveAt(index);
			}
		}

		public T GetExtension<T>()
		{
			return this is T extension ? extension : default;
		}

		/// <summary>Nothing was ever bought, so the restore succeeds and restores nothing.</summary>
		public void RestoreTransactions(Action<bool> callback)
		{
			callback(true);
		}

		private static void FailPendingPurchases()
		{
			if (s_pending.Count == 0)
			{
				return;
			}
			var failed = s_pending.ToArray();
			s_pending.Clear();
			foreach (var (store, product) in failed)
			{
				store.Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}
