using System;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;


namespace Stores
{
    /// <summary>
    /// Shows PopupWaiting around each store operation. Every path that ends without a store
    /// callback hides it again.
    /// </summary>
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static so a connection made by an earlier instance carries over, and Start then skips
        /// reinitializing.
        /// </summary>
        private static IStoreController m_StoreController = null;
        private static IExtensionProvider m_StoreExtensionProvider;

        private static Purchaser m_sInstnace;

        public static Purchaser Instance
        {
            get { return m_sInstnace; }
        }

        private void Awake()
        {
            m_sInstnace = this;
        }

        private void Start()
        {
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                InitializePurchasing();
            }
        }

        /// <summary>
        /// Products must be registered here before initialization; ids not added cannot be bought.
        /// Remove-ads is non-consumable and the packs are consumable.
        /// </summary>
        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Add a product to sell / restore by way of its identifier, associating the general identifier
            // with its store-specific identifiers.
            builder.AddProduct(GlobalConfig.REMOVE_ADS_BUNDLE, ProductType.NonConsumable);

            //BuyPack.
            for (int i = 0; i < GlobalConfig.CONSUM_IAP_BUNDLE.Length; i++)
            {
                builder.AddProduct(GlobalConfig.CONSUM_IAP_BUNDLE[i], ProductType.Consumable);
            }

            //NonconsumIAP.
            for (int i = 0; i < GlobalConfig.NONCONSUM_IAP_BUNDLE.Length; i++)
            {
                builder.AddProduct(GlobalConfig.NONCONSUM_IAP_BUNDLE[i], ProductType.NonConsumable);
            }

            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }


        /// <summary>
        /// Both references are set together in OnInitialized.
        /// </summary>
        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyIAP(string id)
        {
            // Leaderboard makes the same call before sign-in. Here it precedes the store flow.
            AdmobController.Instance.NotGoodToShowFocus();
            BuyProductID(id);
        }

        public void BuySubscription()
        {
        }

        void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            ShowLoadingIAP();
            // Once a purchase starts, the popup stays open until ProcessPurchase or
            // OnPurchaseFailed closes it.
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));//Logging 
                    m_StoreController.InitiatePurchase(product);

                }
                // Otherwise ...
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    CloseLoadingIAP();
                }
            }
            // Otherwise ...
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
                CloseLoadingIAP();
            }
        }

        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // The popup is shown before the check, so every early exit has to close it. On Apple,
            // restored items arrive through ProcessPurchase, which hides it.
            ShowLoadingIAP();
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                CloseLoadingIAP();
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) =>
                {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
                CloseLoadingIAP();
            }
        }

        //  
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }


        /// <summary>
        /// Leaves both references null, so IsInitialized stays false and buy and restore calls exit
        /// early.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


        /// <summary>
        /// Runs for new purchases and, on Apple, for restored ones. Each product id is logged to
        /// analytics before granting. Ids are compared ordinally against the configured lists. An
        /// id matching none grants nothing but is still completed.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            FirebaseAnalytics.LogEvent("buy_iap", "pack", args.purchasedProduct.definition.id);
            if (String.Equals(args.purchasedProduct.definition.id, GlobalConfig.REMOVE_ADS_BUNDLE, StringComparison.Ordinal))
            {
                //Invoke remove Ads.
                AdmobController.Instance.RemoveAds();
            }

            //Buy pack.
            for (int i = 0; i < GlobalConfig.CONSUM_IAP_BUNDLE.Length; i++)
            {
                if (String.Equals(args.purchasedProduct.definition.id, GlobalConfig.CONSUM_IAP_BUNDLE[i], StringComparison.Ordinal))
                {
                    // Indices 8 and 9 go to the offer panel and all other indices go to the shop
                    // panel. The index must line up with the GlobalConfig arrays.
                    if (i == 8 || i == 9)
                    {
                        PlayScene.Instance.panelOffer.BuyComplete(i);
                    }
                    else
                    {
                        PlayScene.Instance.panelShop.BuyComplete(i);
                    }
                }
            }

            //Buy nonconsumeIAP.
            for (int i = 0; i < GlobalConfig.NONCONSUM_IAP_BUNDLE.Length; i++)
            {
                if (String.Equals(args.purchasedProduct.definition.id, GlobalConfig.CONSUM_IAP_BUNDLE[i], StringComparison.Ordinal))
                {
                }
            }
            CloseLoadingIAP();
            // Complete tells the store the transaction is finished, so a consumable is not
            // delivered again. The grant above must happen before this return.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
            CloseLoadingIAP();
        }

        /// <summary>
        /// Call only after OnInitialized, with an id registered in InitializePurchasing. Returns
        /// the store's localized price, unlike the fixed GlobalConfig.IAP_PRICE strings.
        /// </summary>
        public string GetLocalPrice(string productId)
        {
            Product product = m_StoreController.products.WithID(productId);
            return product.metadata.localizedPriceString;
        }

        private void CloseLoadingIAP()
        {
            UIManager.Instance.HidePopup(PopupName.PopupWaiting);
        }

        private void ShowLoadingIAP()
        {
            UIManager.Instance.ShowPopup(PopupName.PopupWaiting);
        }
    }
}
