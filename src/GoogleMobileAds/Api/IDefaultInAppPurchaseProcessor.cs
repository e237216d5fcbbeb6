namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Implemented by the app. IsValidPurchase receives the product sku, and AndroidPublicKey is
    /// not used on iOS.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        // Invoked when an in app purchase has been completed.
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        // Determines if a purchase is valid with the client.
        bool IsValidPurchase(string sku);

        // Gets Android RSA public key for in app purchases. Not used for iOS.
        string AndroidPublicKey { get; }
    }
}
