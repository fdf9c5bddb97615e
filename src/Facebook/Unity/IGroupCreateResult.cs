namespace Facebook.Unity
{
    /// <summary>
    /// Group create result.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// Gets the group ID.
        /// </summary>
        /// <value>The group ID.</value>
        string GroupId { get; }
    }
}
