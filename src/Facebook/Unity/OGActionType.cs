namespace Facebook.Unity
{
    /// <summary>
    /// Enum of OG Action Types
    /// </summary>
    public enum OGActionType
    {
        /// <summary>
        /// ToString gives the upper-case names SEND, ASKFOR and TURN.
        /// </summary>
        SEND,
        ASKFOR,
        TURN
    }
}
