namespace Facebook.Unity
{
    /// <summary>
    /// Result for sharing dialogs.
    /// </summary>
    public interface IShareResult : IResult
    {
        /// <summary>
        /// Gets the post identifier if one was part of the result.
        /// </summary>
        /// <value>The post identifier.</value>
        string PostId { get; }
    }
}
