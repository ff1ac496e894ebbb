using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.security
{
    /// <summary>
    /// A factory for creating instances of crypto classes. 
    /// </summary>
    public class XPCrypto
    {
        //crypto instances, used when inferring crypto-type from cipher text
        private static readonly IXPCrypto[] knownCiphers = new IXPCrypto[] { new XPRC2Crypto(), new XPAESCrypto(XPCryptoType.AES_128) };


        /// <summary>
        /// Constructor -- private since all methods for this class are static and this class doesn't
        /// need to be instantiated.
        ///
        /// </summary>
        private XPCrypto()

        {
            // empty
        }

        /// <summary>
        /// Gets an instance of a crypto class of the desired type.
        /// </summary>
        /// <param name="type">
        /// The type of crypto instance to retrieve
        /// </param>
        /// <returns> An instance of the type-specified crypto class. </returns>
        public static IXPCrypto GetInstance( XPCryptoType type )
        {
            // XPCryptoType defines no Equals, so this is a reference comparison against the static
            // instances. A null type fails on this call.
            if( type.Equals( XPCryptoType.RC2_40 ) )
                return new XPRC2Crypto();

            // A new instance is returned on every call; nothing is cached.
            if( type.Equals( XPCryptoType.AES_128 ) )
                return new XPAESCrypto( XPCryptoType.AES_128 );

            throw new XPException("Unknown crypto type");
        }

        /// <summary>
        /// Gets an instance of a PKI crypto class of the desired type.
        /// </summary>
        /// <param name="type">
        /// The type of PKI crypto instance to retrieve
        /// </param>
        /// <returns> An instance of the type-specified PKI crypto class. </returns>
        public static IXPPKICrypto GetPKIInstance(XPPKICryptoType type)
        {
            if (type.Equals(XPPKICryptoType.RSA))
                return new XPRSACrypto();

            throw new XPException("Unknown crypto type");
        }

        //Used when inferring a crypto-class from a ciphertext string
        //Tries all known ciphers to find one that it can decrypt, then delegates to that
        //cipher. Used for decrypting community passswords in cases in which the
        //ciphertext may be encrypted with any cipher type.
        /// <summary>
        /// Decrypts the specified string using the specified encryption key.
        /// </summary>
        /// <param name="toDecrypt">
        /// The ciphertext to decrypt
        /// </param>
        /// <param name="key">
        /// The key to use to decrypt the ciphertext
        /// </param>
        /// <returns> The decrypted text </returns>
        public static string Decrypt( string toDecrypt, string key )
        {
            if( key == null )
                throw new XPIllegalArgumentException("null key");
            if( key.Length == 0 )
                throw new XPIllegalArgumentException("empty key");
            if( toDecrypt == null )
                throw new XPIllegalArgumentException("null ciphertext to decrypt");
            if( toDecrypt.Length == 0 )
                throw new XPIllegalArgumentException("empty ciphertext to decrypt");
            // PKI strings are recognized by a lowercase first letter. Checking first makes them
            // fail with a pointer to GetPKIInstance rather than the generic error below.
            if( UsesPKIEncrytion( toDecrypt ) )
                throw new XPCryptoException("String uses PKI encryption.  Please decrypt using an IXPPKICrypto instance retrieved from XPCrypto.GetPKIInstance.");
 
            // The first cipher whose CanDecrypt is true is used, so array order decides ties. Its
            // Decrypt errors are not caught to try the next cipher.
            for (int i = 0; i < knownCiphers.Length; i++)
            {
                IXPCrypto decrypterCandidate = knownCiphers[i];
                if( decrypterCandidate.CanDecrypt( toDecrypt ) ) 
                    return decrypterCandidate.Decrypt( toDecrypt, key );
            }

            //If we got to here, there wasn't a known cipher that advertised itself as able to
            //decrypt the string. Throw an exception.'
            throw new XPNoSuchAlgorithmException("No cipher could be found to decrypt string: " + toDecrypt);
        }

        /// <summary>
        /// Determines whether the specified string was encrypted with PKI or not
        /// </summary>
        /// <param name="toDecrypt">
        /// The string to check
        /// </param>
        /// <returns> true if the string uses PKI encryption, false if not </returns>
        public static bool UsesPKIEncrytion(string toDecrypt)
        {
            if (toDecrypt != null && toDecrypt.Length > 0)
            {
                char ch = XPStringUtility.CharAt(toDecrypt, 0);
                // Only ASCII 'a'..'z' counts. Uppercase markers such as 'S' for AES fall outside
                // this range, and symmetric markers must stay out of it.
                if (ch >= 'a' && ch <= 'z')
                    return true;
            }
            return false;
        }
    }
}
