namespace Facebook.Unity
{
    /// <summary>
    /// Defines an initialization delegate for the FacebookSdk.
    /// </summary>
    public delegate void InitDelegate();
}
