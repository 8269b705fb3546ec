// Stand-in for Unity IAP: the products of an initialised store, found by id.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> m_Products = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
            {
                m_Products.Add(new Product(definition));
            }
        }

        public Product WithID(string id)
        {
            return m_Products.Find(product => product.definition.id == id);
        }
    }
}
