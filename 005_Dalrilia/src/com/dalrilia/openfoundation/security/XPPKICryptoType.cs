namespace com.dalrilia.openfoundation.security
{
    /// <summary>
    /// An enumeration of the types of PKI ciphers supported by the XPCrypto classes
    /// </summary>
    public class XPPKICryptoType
    {
        /// <summary>
        /// The private constructor keeps RSA the only value, and GetPKIInstance compares against it
        /// by reference.
        /// </summary>
        private XPPKICryptoType()
        {
            // empty
        }

        /// <summary>
        /// RSA
        /// </summary>
        public readonly static XPPKICryptoType RSA = new XPPKICryptoType();
    }
}
