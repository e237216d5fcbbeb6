namespace GoogleMobileAds.Api
{
    // Allows custom handling of in-app purchases.
    public interface ICustomInAppPurchaseProcessor
    {
        // Invoked when an in-app purchase is initiated.
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    // Allows tracking the status of a custom in-app purchase.
    public interface ICustomInAppPurchase
    {
        // The Product ID.
        string ProductId { get; }

        // Records that the resolution of the custom in-app purchase.
        void RecordResolution(PurchaseResolutionType resolution);
    }

    /// <summary>
    /// Passed to RecordResolution. Failure is 0, so it is also the default of an unset field of
    /// this type.
    /// </summary>
    public enum PurchaseResolutionType
    {
        // Purchase failed.
        Failure,

        // Purchase completed successfully.
        Success,

        // Purchase was cancelled.
        Cancelled,

        // Purchase was for an invalid product.
        InvalidProduct
    }
}
