namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// General interface for results.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Gets the error if any was part of the result.
        /// </summary>
        /// <value>The error.</value>
        string Error { get; }

        /// <summary>
        /// Gets the results as a dictionary object.
        /// </summary>
        /// <value>The result dictionary.</value>
        IDictionary<string, object> ResultDictionary { get; }

        /// <summary>
        /// Gets the raw JSON results.
        /// </summary>
        /// <value>The json.</value>
        string RawResult { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Facebook.Unity.IResult"/> was cancelled.
        /// </summary>
        /// <value><c>true</c> if cancelled; otherwise, <c>false</c>.</value>
        bool Cancelled { get; }
    }
}
