namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// The interface for the FacebookCallback handling within the iOS and Android SDKs.
    /// </summary>
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        /// <summary>
        /// Mobile-only callbacks added to the shared handler. Each one receives the result as a
        /// message string.
        /// </summary>
        void OnAppInviteComplete(string message);

        void OnFetchDeferredAppLinkComplete(string message);

        void OnRefreshCurrentAccessTokenComplete(string message);
    }
}
