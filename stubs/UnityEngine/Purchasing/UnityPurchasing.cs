// Stand-in for Unity IAP's billing (UnityPurchasing, IStoreListener, IStoreController, extensions): initialises at once with the configured products; every purchase answers unpaid (PaymentDeclined) unless a test set PayNextPurchase; Apple restore answers true with nothing restored (all products are consumables).
using System;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason
	{
		ProductUnavailable,
		PaymentDeclined
	}

	public enum InitializationFailureReason { NoProductsAvailable }

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public static class UnityPurchasing
	{
		/// stand-in only: when true, the next purchase is paid (ProcessPurchase) and the flag goes back to false.
		public static bool PayNextPurchase;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			// Every configured product is marked available to purchase here, whereas Unity marks
			// only those for which the store returned product data.
			Product[] all = builder.products.Select(d => new Product(d, true)).ToArray();
			listener.OnInitialized(new StoreController(listener, new ProductCollection(all)), new ExtensionProvider());
		}

		internal static void ResetStandIn() { PayNextPurchase = false; }

		class StoreController : IStoreController
		{
			readonly IStoreListener m_listener;

			public ProductCollection products { get; private set; }

			public StoreController(IStoreListener listener, ProductCollection products)
			{
				m_listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(string productId)
			{
				Product product = products.WithID(productId);
				if (product == null) product = new Product(new ProductDefinition(productId, productId, ProductType.Consumable), false);
				InitiatePurchase(product);
			}

			public void InitiatePurchase(Product product)
			{
				if (product == null || !product.availableToPurchase || !products.all.Contains(product))
				{
					m_listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				}
				else if (PayNextPurchase)
				{
					PayNextPurchase = false;
					m_listener.ProcessPurchase(new PurchaseEventArgs(product));
				}
				else
				{
					m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			}
		}

		class ExtensionProvider : IExtensionProvider, IAppleExtensions
		{
			public T GetExtension<T>() where T : IStoreExtension
			{
				object extension = this;
				return extension is T ? (T)extension : default(T);
			}

			public void RestoreTransactions(Action<bool> callback)
			{
				if (callback != null) callback(true);
			}
		}
	}
}
