namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Access the result of getting an App Link for the current session.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the app link URL.
        /// </summary>
        /// <value>The app link URL.</value>
        string Url { get; }

        /// <summary>
        /// Gets the target URL a link was sent it for deferred app links. Can be null.
        /// </summary>
        /// <value>The target URL a link was sent it for deferred app links. Can be null.</value>
        string TargetUrl { get; }

        /// <summary>
        /// Gets the referer data if available. Can be null.
        /// </summary>
        /// <value>The referer data if available. Can be null.</value>
        string Ref { get; }

        /// <summary>
        /// Gets the app link extras if available. Can be null.
        /// </summary>
        /// <value>The app link extras if available. Can be null.</value>
        IDictionary<string, object> Extras { get; }
    }
}
