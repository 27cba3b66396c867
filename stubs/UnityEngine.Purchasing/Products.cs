// Stand-in for Unity IAP (UnityEngine.Purchasing.Product, ProductDefinition, ProductMetadata,
// ProductCollection, ProductType): the products the game registers with the store.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}

		public string id { get; }
		public string storeSpecificId { get; }
	}

	public class ProductMetadata
	{
		internal ProductMetadata(string localizedPriceString)
		{
			this.localizedPriceString = localizedPriceString;
		}

		public string localizedPriceString { get; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}

		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		/// <summary>
		/// Always true in this stub; in Unity IAP it is false for a product the store did not
		/// return as available.
		/// </summary>
		public bool availableToPurchase => true;
	}

	public class ProductCollection
	{
		private readonly Dictionary<string, Product> m_byId = new Dictionary<string, Product>();

		internal ProductCollection(IEnumerable<Product> products)
		{
			foreach (Product product in products)
			{
				m_byId[product.definition.id] = product;
			}
		}

		/// <summary>The product with that id, or null.</summary>
		public Product WithID(string id)
		{
			m_byId.TryGetValue(id, out Product product);
			return product;
		}
	}
}
