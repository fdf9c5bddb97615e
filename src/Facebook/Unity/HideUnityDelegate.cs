namespace Facebook.Unity
{
    /// <summary>
    /// Defines the event for pausing and resuming unity.
    /// </summary>
    public delegate void HideUnityDelegate(bool isUnityShown);
}
