namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    // Interface the delegate implementor wants to provide.
    internal interface IAdListener
    {
        /// <summary>
        /// Called when the ad is loaded
        /// </summary>
        void FireAdLoaded();
        /// <summary>
        /// Called when the ad is failed to load
        /// </summary>
        /// <param name="message">Message describing the reason.</param>
        void FireAdFailedToLoad(string message);
        /// <summary>
        /// Called when the ad is opened
        /// </summary>
        void FireAdOpened();
        /// <summary>
        /// Called when the ad is closing
        /// </summary>
        void FireAdClosing();
        /// <summary>
        /// Called when the ad is closed
        /// </summary>
        void FireAdClosed();
        /// <summary>
        /// Called when a user has left the app.
        /// </summary>
        void FireAdLeftApplication();
    }
}
