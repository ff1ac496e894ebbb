namespace com.dalrilia.remote.rat
{
    using System;
    /// <summary>
    /// Exception thrown when a transport error has occurred.
    /// </summary>
    public class XPTransportException : Exception
    {
        /// <summary>
        /// Constructs a default instance of <code>XPTransportException</code>.
        /// </summary>
        public XPTransportException() : base()
        {
        }
        /// <summary>
        /// Constructs an instance of <code>XPTransportException</code> with
        /// the specified detail string.
        /// </summary>
        /// <param name="s">Detail string.</param>
        public XPTransportException(string s) : base(s)
        {
        }
    }
}
