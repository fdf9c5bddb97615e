namespace Facebook.Unity
{
    /// <summary>
    /// Defines a delegate that receives a result.
    /// </summary>
    /// <typeparam name="T">The result interface.</typeparam>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
