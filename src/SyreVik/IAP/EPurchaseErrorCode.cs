/*
 * Purchase failure reasons; values are implicit, counting from 0, so inserting a member shifts
 * every later number.
 */
namespace SyreVik.IAP
{
    public enum EPurchaseErrorCode
    {
        // 환불(Refund) -> 두번구매(DuplicateTransaction)

        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        PlatformNotSupport,
        
        NotInitialized,
        NoProductsAvailable,
        AppNotKnown,
        Unknown,
    }
}
