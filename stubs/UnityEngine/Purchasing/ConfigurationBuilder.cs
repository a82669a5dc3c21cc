// Stand-in for Unity IAP's configuration (ConfigurationBuilder, StandardPurchasingModule, IDs, store names, ProductDefinition): keeps the products the game configures, each with its id for the store of Application.platform.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		/// <summary>
		/// This stub declares only Consumable, while Unity IAP also has NonConsumable and
		/// Subscription.
		/// </summary>
		Consumable
	}

	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }

	public class StandardPurchasingModule : IPurchasingModule
	{
		StandardPurchasingModule() { }

		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	/// Store name to the product's id in that store.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) m_ids[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		internal string IdFor(string store)
		{
			string id;
			return store != null && m_ids.TryGetValue(store, out id) ? id : null;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id; this.storeSpecificId = storeSpecificId; this.type = type;
		}
	}

	public class ConfigurationBuilder
	{
		public HashSet<ProductDefinition> products { get; private set; }

		ConfigurationBuilder() { products = new HashSet<ProductDefinition>(); }

		/// <summary>
		/// This stub ignores the modules, while Unity's builder draws its store configuration from
		/// them.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		/// A product added again replaces the earlier one.
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId = storeIDs != null ? storeIDs.IdFor(StoreName()) : null;
			products.RemoveWhere(p => p.id == id);
			products.Add(new ProductDefinition(id, storeId ?? id, type));
			return this;
		}

		static string StoreName()
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android: return GooglePlay.Name;
				case RuntimePlatform.IPhonePlayer:
				case RuntimePlatform.OSXPlayer: return AppleAppStore.Name;
				default: return null;
			}
		}
	}
}
