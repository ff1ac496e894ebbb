namespace com.dalrilia.openfoundation.security
{
    /// <summary>
    /// An enumeration of the types of ciphers supported by the XPCrypto classes
    /// </summary>
    public class XPCryptoType
    {
        /// <summary>
        /// The private constructor limits values to the static fields below. Callers compare
        /// against those fields by reference.
        /// </summary>
        private XPCryptoType()
        {
            // empty
        }

        /// <summary>
        /// RC2 with 40-bit key
        /// </summary>
        public readonly static XPCryptoType RC2_40 = new XPCryptoType();

        /// <summary>
        /// AES with 128-bit key
        /// </summary>
        public readonly static XPCryptoType AES_128 = new XPCryptoType();
    }
}
