namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Provides a set of methods to control listeners
    /// </summary>
    internal interface IAdListener
    {
        // Handle the AdListener.onAdLoaded event.
        void FireAdLoaded();

        // Handle the AdListener.onAdFailedToLoad event.
        void FireAdFailedToLoad(string message);

        // Handle the AdListener.onAdOpened event.
        void FireAdOpened();

        // Handle the AdListener.onAdClosing event.
        void FireAdClosing();

        // Handle the AdListener.onAdClosed event.
        void FireAdClosed();

        // Handle the AdListener.onAdLeftApplication event.
        void FireAdLeftApplication();
    }
}
