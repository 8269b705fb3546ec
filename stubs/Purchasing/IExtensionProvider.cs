// Stand-in for Unity IAP: store-specific extensions; this store (not Apple's) has none.
using System;

namespace UnityEngine.Purchasing
{
    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    internal sealed class ExtensionProvider : IExtensionProvider
    {
        public T GetExtension<T>() where T : IStoreExtension
        {
            return default(T);
        }
    }
}
