/*
 * Wraps Unity IAP as a lazily created singleton. The first read of Instance registers the
 * ad-removal product as non-consumable and starts initialization, whose callbacks either store the
 * controller and extensions or record a failure code. Buy and restore requests check readiness
 * first and report problems through the static failure actions. Purchases and restores come back
 * through ProcessPurchase to OnPurchaseCompleted.
 */
using System;
using UnityEngine.Purchasing;

namespace SyreVik.IAP
{
    /// <summary>
    /// The store listener: buys and restores the ad-removal product and reports failures as
    /// EPurchaseErrorCode. Store initialization starts with the first use of Instance.
    /// </summary>
    public class UnityPurchaser : IStoreListener
    {
        private static UnityPurchaser sInstance;

        public static UnityPurchaser Instance
        {
            get { return sInstance ?? (sInstance = new UnityPurchaser()); }
        }

        /// <summary>
        /// Called with the product id of each purchased or restored product.
        /// </summary>
        public static Action<string> OnPurchaseCompleted;

        public static Action<EPurchaseErrorCode> OnTransactionFailed;

        public static Action<EPurchaseErrorCode> OnRestoreFailed;

        private IStoreController mController;

        private IExtensionProvider mExtensions;

        /// <summary>
        /// The reason initialization failed, if it did.
        /// </summary>
        private EPurchaseErrorCode? mInitError;

        private UnityPurchaser()
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(UnityIAPSettings.kProductIDRemoveAdsExtra, ProductType.NonConsumable);
            // Initialization finishes later, through OnInitialized or OnInitializeFailed. Until
            // then IsInitialized is false and requests fail with NotReadyCode.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized
        {
            get { return mController != null && mExtensions != null; }
        }

        private EPurchaseErrorCode NotReadyCode
        {
            // This is NotInitialized before either callback arrives. After a failure it is the
            // mapped failure reason, so callers can tell waiting from failed.
            get { return mInitError ?? EPurchaseErrorCode.NotInitialized; }
        }

        public void BuyRemoveAdsExtra()
        {
            if (!IsInitialized)
            {
                // The problem is reported through the callback instead of thrown, so a tap before
                // the store is ready only raises OnTransactionFailed.
                RaiseError(OnTransactionFailed, NotReadyCode);
                return;
            }
            mController.InitiatePurchase(mController.products.WithID(UnityIAPSettings.kProductIDRemoveAdsExtra));
        }

        /// <summary>
        /// Restored products arrive through ProcessPurchase (OnPurchaseCompleted).
        /// </summary>
        public void RestorePurchases()
        {
            if (!IsInitialized)
            {
                RaiseError(OnRestoreFailed, NotReadyCode);
                return;
            }
            // Uses the Apple extension. A false result reports NoProductsAvailable; true needs
            // nothing here, because each restored product goes through ProcessPurchase.
            mExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
            {
                if (!result)
                {
                    RaiseError(OnRestoreFailed, EPurchaseErrorCode.NoProductsAvailable);
                }
            });
        }

        /// <summary>
        /// The product's localized price, or "" before the store is ready.
        /// </summary>
        public string GetProductLocalePriceString(string productId)
        {
            if (!IsInitialized)
            {
                return "";
            }
            return mController.products.WithID(productId).metadata.localizedPriceString;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            mController = controller;
            mExtensions = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Storing the code lets later buy and restore calls report why the store never became
            // ready.
            mInitError = ToErrorCode(error.ToString());
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            if (OnPurchaseCompleted != null)
            {
                OnPurchaseCompleted(e.purchasedProduct.definition.id);
            }
            // Complete tells the store the purchase is finished, whether or not a handler was
            // attached.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            RaiseError(OnTransactionFailed, ToErrorCode(reason.ToString()));
        }

        private static EPurchaseErrorCode ToErrorCode(string reason)
        {
            EPurchaseErrorCode code;
            // Enum.TryParse matches by exact member name, case-sensitively. A reason spelled the
            // same as an EPurchaseErrorCode member maps to that member; any other becomes Unknown.
            return Enum.TryParse(reason, out code) ? code : EPurchaseErrorCode.Unknown;
        }

        private static void RaiseError(Action<EPurchaseErrorCode> callback, EPurchaseErrorCode code)
        {
            // With no handler attached, the error is dropped without notice.
            if (callback != null)
            {
                callback(code);
            }
        }
    }
}
