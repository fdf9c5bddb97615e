namespace Facebook.Unity
{
    /// <summary>
    /// HTTP methods for requests.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// Values are GET 0, POST 1, DELETE 2. Reordering them changes these numbers.
        /// </summary>
        GET,
        POST,
        DELETE
    }
}
