using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Provides a set of methods to create and control the banner view.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        /// <summary>
        /// Create the banner view.
        /// </summary>
        /// <param name="adUnitId">Your ad unit Id.</param>
        /// <param name="adSize">The banner ad size.</param>
        /// <param name="position">Ad position.</param>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Load the ad.
        /// </summary>
        /// <param name="request">Ad request to load.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Show the banner view.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hide the banner view.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroy the banner view.
        /// </summary>
        void DestroyBannerView();
    }
}
