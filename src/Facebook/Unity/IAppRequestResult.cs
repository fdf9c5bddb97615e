namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Result of an app request.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets the request ID.
        /// </summary>
        /// <value>The request ID.</value>
        string RequestID { get; }

        /// <summary>
        /// Gets the recipients of the request.
        /// </summary>
        /// <value>The recipients.</value>
        IEnumerable<string> To { get; }
    }
}
