namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes one completed purchase. FinishPurchase acknowledges it to the store.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        // Gets the product ID of the IInAppPurchaseResult.
        string ProductId { get; }

        // Acknowledges the Google Play or App Store about the result of the in app purchase.
        void FinishPurchase();
    }
}
