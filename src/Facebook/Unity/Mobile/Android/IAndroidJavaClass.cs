namespace Facebook.Unity.Mobile.Android
{
    /// <summary>
    /// Defines an interface to wrap the Android AndroidJavaClass
    /// Used so that the implementation can be replaced in situations
    /// where we cannot access the Android library.
    /// </summary>
    internal interface IAndroidJavaClass
    {
        /// <summary>
        /// The generic overload returns the static method's result. The other one passes arguments
        /// and returns nothing.
        /// </summary>
        T CallStatic<T>(string methodName);

        void CallStatic(string methodName, params object[] args);
    }
}
