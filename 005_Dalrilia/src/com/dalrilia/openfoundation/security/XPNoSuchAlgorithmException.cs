using System;

namespace com.dalrilia.openfoundation.security
{
    /// <summary>
    /// An exception that is thrown if a crypto instance is requested that is unknown
    /// to the <c>XPCrypto</c> factory class.
    /// </summary>
    public class XPNoSuchAlgorithmException : XPCryptoException
    {
        /// <summary>
        /// This derives from XPCryptoException, so catching that type also catches this.
        /// XPCrypto.Decrypt throws it when no known cipher claims the string.
        /// </summary>
        public XPNoSuchAlgorithmException()
            : base()
        {
        }

        public XPNoSuchAlgorithmException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public XPNoSuchAlgorithmException(Exception innerException)
            : base(innerException)
        {
        }

        public XPNoSuchAlgorithmException(string message)
            : base(message)
        {
        }
    }
}
