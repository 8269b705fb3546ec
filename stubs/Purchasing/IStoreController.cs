// Stand-in for Unity IAP: the store; a purchase is declined unless a test has set UnityPurchasing.TestPays.
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    internal sealed class StoreController : IStoreController
    {
        private readonly IStoreListener m_Listener;

        internal StoreController(IStoreListener listener, ProductCollection products)
        {
            m_Listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            // Answers inside this call; Unity IAP answers later, once the store replies.
            if (UnityPurchasing.TestPays)
            {
                m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
