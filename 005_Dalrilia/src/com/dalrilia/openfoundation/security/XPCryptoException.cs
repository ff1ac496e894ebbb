using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.security
{
    /// <summary>
    /// An exception specifically related to cryptography.  These exceptions are thrown when
    /// errors occur while attempting to encrypt, decrypt, or otherwise operate on encrypted
    /// or secured data.
    /// </summary>
    public class XPCryptoException : XPException
    {
        /// <summary>
        /// This type adds no state. It lets callers catch crypto failures apart from other
        /// XPException errors, such as the PKI rejection in XPCrypto.Decrypt.
        /// </summary>
        public XPCryptoException()
            : base()
        {
        }

        public XPCryptoException(string message)
            : base(message)
        {
        }

        public XPCryptoException(Exception innerException)
            : base(innerException)
        {
        }

        public XPCryptoException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
