using System;
using System.Security.Cryptography;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.security
{
    /// <summary>
    /// Performs cryptographic encryption operations using RC2 (as implemented in
    /// RC2CryptoServiceProvider) with 40 bit keys: the key is 16 bytes of which only
    /// the first 5 are used, the rest zeroed as the Java implementation does.
    /// </summary>
    public class XPRC2Crypto : IXPCrypto
    {
        private const string UTF8_STRING_NAME = "UTF-8";

        public const char RC2_ENCRYPTION_MARKER_40 = 'R';
        public const int NUM_KEY_BYTES_40 = 5;
        public const int RC2_KEY_SIZE = 16;
        public const int RC2_BLOCK_SIZE = 8;

        public XPRC2Crypto()
        {
            // empty
        }

        /// <summary>
        /// Encrypts the plain text string with a key derived from the password
        /// </summary>
        public virtual string Encrypt( string plainText, string password )
        {
            return Encrypt( plainText, GenerateKey( password ) );
        }

        /// <summary>
        /// Encrypts the plain text string with a random IV and a binary encryption key.
        /// The cipher text is the marker char followed by the base64 of the IV and the encrypted bytes.
        /// </summary>
        public virtual string Encrypt( string plainText, byte[] key )
        {
            if( plainText == null )
                throw new XPNullPointerException("XPRC2Crypto.Encrypt(): The plain text to be encrypted cannot be null.");

            byte[] iv = new byte[RC2_BLOCK_SIZE];
            new XPSecureRandom().GetBytes( iv );
            byte[] plainBytes = XPEncoding.GetBytes( plainText, UTF8_STRING_NAME );
            byte[] encryptedBytes;

            try
            {
                encryptedBytes = CreateCipher( key, iv ).CreateEncryptor().TransformFinalBlock( plainBytes, 0, plainBytes.Length );
            }
            catch( Exception e )
            {
                throw XPException.GetInstance( e );
            }

            byte[] combinedEncryptionBytes = new byte[RC2_BLOCK_SIZE + encryptedBytes.Length];
            Array.Copy( iv, 0, combinedEncryptionBytes, 0, RC2_BLOCK_SIZE );
            Array.Copy( encryptedBytes, 0, combinedEncryptionBytes, RC2_BLOCK_SIZE, encryptedBytes.Length );

            return RC2_ENCRYPTION_MARKER_40 + XPBase64Coder.Encode( combinedEncryptionBytes );
        }

        /// <summary>
        /// Decrypts the cipher text string with a key derived from the password
        /// </summary>
        public virtual string Decrypt( string cipherText, string password )
        {
            return Decrypt( cipherText, GenerateKey( password ) );
        }

        /// <summary>
        /// Decrypts the cipher text string with the specified key
        /// </summary>
        public virtual string Decrypt( string cipherText, byte[] key )
        {
            if( !CanDecrypt( cipherText ) )
                throw new XPIllegalArgumentException("XPRC2Crypto.Decrypt(): The encrypted string does not start with the expected RC2 encryption marker.");

            byte[] decodedStrBytes = XPBase64Coder.Decode( XPStringUtility.Substring( cipherText, 1 ) ); // skip the encryption marker char
            byte[] iv = new byte[RC2_BLOCK_SIZE];
            byte[] decryptedBytes;

            try
            {
                Array.Copy( decodedStrBytes, 0, iv, 0, RC2_BLOCK_SIZE );
                decryptedBytes = CreateCipher( key, iv ).CreateDecryptor().TransformFinalBlock( decodedStrBytes, RC2_BLOCK_SIZE, decodedStrBytes.Length - RC2_BLOCK_SIZE );
            }
            catch( Exception e )
            {
                throw XPException.GetInstance( e );
            }

            return XPEncoding.GetString( decryptedBytes, UTF8_STRING_NAME );
        }

        /// <summary>
        /// Creates an RC2 cipher object in CBC mode with PKCS7 padding
        /// </summary>
        private RC2 CreateCipher( byte[] key, byte[] iv )
        {
            RC2 cipher = new RC2CryptoServiceProvider();
            cipher.Mode = CipherMode.CBC;
            cipher.Padding = PaddingMode.PKCS7;
            cipher.Key = key;
            cipher.IV = iv;
            return cipher;
        }

        /// <summary>
        /// Checks if the specified encrypted string can be decrypted
        /// </summary>
        public bool CanDecrypt( string toDecrypt )
        {
            if( toDecrypt == null || toDecrypt.Length == 0 )
                return false;

            return XPStringUtility.CharAt( toDecrypt, 0 ) == RC2_ENCRYPTION_MARKER_40;
        }

        /// <summary>
        /// Derives the key from the MD5 hash of the password (UTF-16LE), as XPMACGenerator does:
        /// the first 5 bytes are kept and the rest zeroed.
        /// </summary>
        private byte[] GenerateKey( string password )
        {
            if( password == null )
                throw new XPNullPointerException("XPRC2Crypto.GenerateKey(): The password cannot be null.");

            byte[] key = MD5.Create().ComputeHash( XPEncoding.GetBytes( password, "UTF-16LE" ) );
            Array.Clear( key, NUM_KEY_BYTES_40, RC2_KEY_SIZE - NUM_KEY_BYTES_40 );
            return key;
        }

        /// <summary>
        /// Generates a random binary encryption key to use with RC2
        /// </summary>
        public byte[] GenerateKey()
        {
            byte[] key = new byte[RC2_KEY_SIZE];
            new XPSecureRandom().GetBytes( key );
            Array.Clear( key, NUM_KEY_BYTES_40, RC2_KEY_SIZE - NUM_KEY_BYTES_40 );
            return key;
        }
    }
}
