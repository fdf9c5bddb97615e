namespace Facebook.Unity
{
    /// <summary>
    /// Known platform values.
    /// </summary>
    public enum FacebookUnityPlatform
    {
        /// <summary>
        /// Unknown is 0, so a field that was never set reads as Unknown.
        /// </summary>
        Unknown,
        Android,
        IOS,
        WebGL,
        WebPlayer
    }
}
