namespace Facebook.Unity
{
    /// <summary>
    /// Base interface for result objects that should not be visible publicly.
    /// </summary>
    /// <remarks>
    /// This interface should not be exposed publicly to third party clients.
    /// All methods should be considered internal to the SDK and not documented
    /// publicly.
    /// </remarks>
    internal interface IInternalResult : IResult
    {
        /// <summary>
        /// Gets the callback identifier from the original <see cref="Facebook.Unity.IInternalResult"/>.
        /// </summary>
        /// <value>The callback identifier.</value>
        string CallbackId { get; }
    }
}
