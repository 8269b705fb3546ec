// Stand-in for Unity IAP: the store module the configuration is built on; it has nothing to configure.
namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }

    public sealed class StandardPurchasingModule : IPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }
}
