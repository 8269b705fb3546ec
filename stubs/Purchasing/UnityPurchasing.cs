// Stand-in for Unity IAP: initialises at once with the products the builder was given.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static bool TestPays;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            listener.OnInitialized(new StoreController(listener, new ProductCollection(builder.Products)), new ExtensionProvider());
        }
    }
}
