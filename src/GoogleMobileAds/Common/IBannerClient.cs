using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Designed to provide the interface for communicating with the
    /// platform-specific banner that appears on screen.
    /// </summary>
    internal interface IBannerClient
    {
        // Banner callback types.

        /// <summary>
        /// Called when an ad request has successfully loaded an ad.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Called when an ad request failed.
        /// </summary>
        event EventHandler<Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Called when an ad is clicked.
        /// </summary>
        event EventHandler<EventArgs> OnAdOpening;

        /// <summary>
        /// Called when the user returns from the app after an ad click.
        /// </summary>
        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Called when the user will leave the app after click an ad.
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Methods for querying and loading banner ads.

        /// <summary>
        /// Creates an empty banner view with a unique identifier.
        /// </summary>
        void CreateBannerView(string adUnitId,
                              Api.AdSize adSize,
                              Api.AdPosition position);

        /// <summary>
        /// Loads a new ad.
        /// </summary>
        void LoadAd(Api.AdRequest request);

        /// <summary>
        /// Shows the banner view on the screen.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the banner view from the screen.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroys the banner view.
        ///
        /// Call this when you're finished using it.
        /// </summary>
        void DestroyBannerView();
    }
}
