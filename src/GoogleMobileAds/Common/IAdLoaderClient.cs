using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// LoadAd starts a request, and its outcome arrives through one of the two events declared
    /// here.
    /// </summary>
    internal interface IAdLoaderClient
    {
        // Native callback types.
        /// <summary>
        /// Called when an ad request failed to load.
        /// </summary>
        event EventHandler<Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Called when a native custom template ad has been successfully received.
        /// </summary>
        event EventHandler<Api.CustomNativeEventArgs>
            OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads a new ad.
        /// </summary>
        void LoadAd(Api.AdRequest request);
    }
}
