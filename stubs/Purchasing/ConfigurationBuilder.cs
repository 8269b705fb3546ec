// Stand-in for Unity IAP: collects the products to sell.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        private ConfigurationBuilder()
        {
            Products = new List<ProductDefinition>();
        }

        internal List<ProductDefinition> Products { get; private set; }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped here; Unity IAP keeps it on the definition.
            Products.Add(new ProductDefinition(id));
            return this;
        }
    }
}
