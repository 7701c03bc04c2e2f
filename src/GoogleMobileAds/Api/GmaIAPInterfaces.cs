namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the resolution for an Ad Mob In App Purchase.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Failure was due to a failure in Unity during the purchase.
        /// </summary>
        Failure,

        /// <summary>
        /// Success indicates the item was successfully purchased by the
        /// developer.
        /// </summary>
        Success,

        /// <summary>
        /// Indicates the user cancelled the transaction.
        /// </summary>
        Cancelled,

        /// <summary>
        /// Indicates the user can't purchases this type of SKU.
        /// </summary> 
        InvalidProduct
    }

    /// <summary>
    /// Provides the interface to indicate you're putting a product in the In
    /// App Purchase system alongside AdMob. For this to function, you'll also
    /// need an ICustomInAppPurchaseProcessor.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the SKU of the product.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// This Unity mobile ad software requires you to call this once your
        /// ICustomInAppPurchaseProcessor is called with a specific purchase.
        /// </summary>
        /// <param name="resolution">Resolution type for the purchase.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }

    /// <summary>
    /// The Unity mobile ad software will look for types implementing this
    /// interface to process IAP transactions initiated by the Google AdMob
    /// network.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Process the in app purchase. 
        /// </summary>
        /// <param name="purchase">The purchase details.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    /// <summary>
    /// The Unity mobile ad software will look for types implementing this
    /// interface for the default in app purchase processor. This is done to
    /// allow IAP to be started from the ad network, which will then be
    /// processed by your game.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Process the purchase if it exists. Usually this means calling the
        /// invoker once the purchase is complete.
        /// </summary>
        /// <param name="result">The result of the iap.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Determines if it's valid to purchase a SKU.
        /// </summary>
        /// <returns><c>true</c> if valid purchase; otherwise, <c>false</c>.</returns>
        /// <param name="sku">The SKU being purchased.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the android public key.
        /// </summary>
        string AndroidPublicKey { get; }

    }

    /// <summary>
    /// The result of an IAP. This is mostly passed to let the developer know
    /// which product was completed.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the product ID.
        /// </summary>
        string ProductId { get; }
        
        /// <summary>
        /// Finishes the purchase.
        /// </summary>
        void FinishPurchase();
    }
}
