namespace com.dalrilia.remote.rat
{
    using System;
    /// <summary>
    /// Exception that is returned from a back end when an exception was encountered that
    /// is not declared.
    /// </summary>
    public class XPUndeclaredBackEndException : Exception
    {
        /// <summary>
        /// Constructs a new instance of <code>XPUndeclaredBackEndException</code>.
        /// </summary>
        /// <param name="message">Message indicating the cause of the exception</param>
        public XPUndeclaredBackEndException(string message) : base(message)
        {
        }
    }
}
