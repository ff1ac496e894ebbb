using System;
using System.Security.Cryptography;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.security
{
    /// <summary>
    /// Performs cryptographic encryption operations using the Advanced Encryption Standard
    /// (as implemented in RijndaelManaged) with 128 bit key lengths
    /// </summary>
    public class XPAESCrypto : IXPCrypto
    {
        /// <summary>
        /// Both Encrypt and Decrypt pass this name to XPEncoding. Cipher text only round-trips
        /// while the two sides use the same encoding.
        /// </summary>
        private const string UTF8_STRING_NAME = "UTF-8";

        /// <summary>
        /// Every cipher text from this class begins with this character, and CanDecrypt only checks
        /// that character. Changing it makes earlier cipher text unrecognized. It must stay outside
        /// 'a'..'z', which XPCrypto.UsesPKIEncrytion treats as PKI.
        /// </summary>
        public const char AES_ENCRYPTION_MARKER_128 = 'S';
        public const int MAX_KEY_SIZE_128 = 16;
        /// <summary>
        /// This is both the IV length and the size of the salt prefix stored in the cipher text. 16
        /// bytes equals the 128-bit block size set in CreateCipher.
        /// </summary>
        public const int AES_BLOCK_SIZE = 16;

        // parameters to the PBKDF2 algorithm for deriving encryption strings from passwords
        private const int PBKDF2_ITERATION_COUNT = 2048;

        private XPCryptoType m_cryptoType;
        private int m_maxNumKeyBytes;  

        /// <summary>
        /// Creates an XPAESCrypto instance to perform crypto operations using the specified XPCryptoType
        /// </summary>
        /// <param name="cryptoType">the crypto type of this instance which should be
        /// AES_128 (128 bit key length)</param>
        public XPAESCrypto( XPCryptoType cryptoType )
        {
            // Only AES_128 is accepted, so m_maxNumKeyBytes is always 16, and every key check in
            // this class compares against 16.
            if( cryptoType == XPCryptoType.AES_128 )
                m_maxNumKeyBytes = MAX_KEY_SIZE_128;
            else
                throw new XPIllegalArgumentException("XPAESCrypto(): Invalid XPCryptoType. The CryptoType must be XPCryptoType.AES_128.");

            m_cryptoType = cryptoType;
        }

        /// <summary>
        /// Encrypts the plain text string with a random salt and an encryption password.
        /// The actual encryption algorithm is implemented by this class. 
        /// </summary>
        /// <param name="plainText">the plain text to encrypt</param>
        /// <param name="password">the encryption password to use</param>
        /// <returns>the cipher text to use</returns>
        public virtual string Encrypt( string plainText, string password )
        {
            // A fresh salt on each call means the same text and password give different cipher
            // text every time. The salt travels in the output so Decrypt can derive the same key
            // again.
            byte[] salt = CreateSalt();
            byte[] encryptionKey = GenerateKey( password, salt );
            return Encrypt( plainText, salt, encryptionKey );
        }

        /// <summary>
        /// Encrypts the plain text string with a random salt and a binary encryption key.
        /// The actual encryption algorithm is implemented by this class. 
        /// </summary>
        /// <param name="plainText">the plain text to encrypt</param>
        /// <param name="key">the binary encryption key to use</param>
        /// <returns>the cipher text to use</returns>
        public virtual string Encrypt( string plainText, byte[] key )
        {
            byte[] salt = CreateSalt();
            return Encrypt( plainText, salt, key );
        }

        /// <summary>
        /// Encrypts the plain text string with the specified salt and encryption key.
        /// The actual encryption algorithm is implemented by this class.
        /// </summary>
        /// <param name="plainText">the plain text to encrypt</param>
        /// <param name="salt">the salt to use to for the encryption</param>
        /// <param name="key">the binary key used for encryption</param>
        /// <returns>the cipher text to use</returns>
        public virtual string Encrypt( string plainText, byte[] salt, byte[] key )
        {
            if( plainText == null )
                throw new XPNullPointerException("XPAESCrypto.Encrypt(): The plain text to be encrypted cannot be null.");

            if( key == null )
                throw new XPNullPointerException("XPAESCrypto.Encrypt(): The key value cannot be null when using 128-bit encryption.");

            // A key must be exactly 16 bytes. Checking here gives a message with both lengths
            // instead of a failure inside the cipher.
            if( key.Length != m_maxNumKeyBytes )
                throw new XPIllegalArgumentException("XPAESCrypto.Encrypt(): The key must be of length " + m_maxNumKeyBytes + " bytes but it " + key.Length + " bytes.");
            
            byte[] plainBytes;
            byte[] encryptedBytes;
            
            plainBytes = XPEncoding.GetBytes( plainText, UTF8_STRING_NAME );

            try
            {
                RijndaelManaged cipher = CreateCipher();
                cipher.Key = key;
                // The salt doubles as the CBC IV. It is also written in front of the cipher bytes
                // below, which is where DeconstructCipherText reads it back.
                cipher.IV = salt;
                ICryptoTransform encryptor = cipher.CreateEncryptor();
                // PKCS7 always adds 1 to 16 bytes, rounding up to the next multiple of 16. For
                // example, 5 bytes become 16, 16 bytes become 32, and empty text becomes 16.
                encryptedBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);
            }
            catch( Exception e )
            {
                // Cipher failures are rethrown through XPException.GetInstance rather than as the
                // raw library exception.
                throw XPException.GetInstance(e);
            }

            // The layout is [16-byte salt][cipher bytes]. For example, 5 bytes of text give 16 +
            // 16 = 32 bytes, which is 44 Base64 characters, or 45 with the marker.
            byte[] combinedEncryptionBytes = new byte[AES_BLOCK_SIZE + encryptedBytes.Length];
            Array.Copy( salt, 0, combinedEncryptionBytes, 0, AES_BLOCK_SIZE );
            Array.Copy( encryptedBytes, 0, combinedEncryptionBytes, AES_BLOCK_SIZE, encryptedBytes.Length );

            string base64EncryptedStr = XPBase64Coder.Encode( combinedEncryptionBytes );

            // add the start char to the encrypted string that indicates it was encrypted with 128-bit AES encryption
            XPStringBuilder cipherTextBuffer = new XPStringBuilder( base64EncryptedStr.Length + 1 );
            // The marker goes first. DeconstructCipherText strips exactly one character before
            // decoding the Base64.
            AppendEncryptionMarker( cipherTextBuffer );
            cipherTextBuffer.Append( base64EncryptedStr );

            return cipherTextBuffer.ToString();
        }

        /// <summary>
        /// Decrypts the cipher text string with the specified password
        /// </summary>
        /// <param name="cipherText">the cipher text to decrypt</param>
        /// <param name="password">the password to use to decrypt the cipher text</param>
        /// <returns>the plain text string</returns>
        public String Decrypt( String cipherText, String password )
        {
            // DeconstructCipherText fills this buffer and throws unless it is exactly
            // AES_BLOCK_SIZE long.
            byte[] salt = new byte[AES_BLOCK_SIZE];
            byte[] cipherTextBytes = DeconstructCipherText( cipherText, salt );
            // The key is derived from the salt carried in the cipher text, so the right password
            // reproduces the key used at encryption.
            byte[] key = GenerateKey( password, salt );
            return Decrypt( cipherTextBytes, salt, key );
        }

        /// <summary>
        /// Decrypts the cipher text string with the specified key
        /// </summary>
        /// <param name="cipherText">the cipher text to decrypt</param>
        /// <param name="key">the binary key to use to decrypt the cipher text</param>
        /// <returns>the plain text string</returns>
        public virtual String Decrypt( String cipherText, byte[] key )
        {
            byte[] salt = new byte[AES_BLOCK_SIZE];
            byte[] cipherTextBytes = DeconstructCipherText( cipherText, salt );
            return Decrypt( cipherTextBytes, salt, key );
        }

        /// <summary>
        /// Decrypts the cipher text with the specified salt and decryption key
        /// </summary>
        /// <param name="cipherTextBytes">the cipher text in bytes to decrypt</param>
        /// <param name="salt">the salt to use for the decryption</param>
        /// <param name="key">the key to use for the decryption</param>
        /// <returns>the plain text string</returns>
        public virtual String Decrypt( byte[] cipherTextBytes, byte[] salt, byte[] key )
        {
            if( key == null )
                throw new XPNullPointerException("XPAESCrypto.Decrypt(): The key value cannot be null when using 128-bit encryption.");

            if( key.Length != m_maxNumKeyBytes )
                throw new XPIllegalArgumentException("XPAESCrypto.Decrypt(): The key must be of length " + m_maxNumKeyBytes + " bytes but it " + key.Length + " bytes.");            

            byte[] decryptedBytes;

            try
            {
                RijndaelManaged cipher = CreateCipher();
                cipher.Key = key;
                cipher.IV = salt; 
                ICryptoTransform decryptor = cipher.CreateDecryptor();
                // With a wrong key or altered bytes, the PKCS7 padding check usually fails and is
                // rethrown below. It can also pass and return meaningless text.
                decryptedBytes = decryptor.TransformFinalBlock(cipherTextBytes, 0, cipherTextBytes.Length);
            }
            catch( Exception e )
            {
                throw XPException.GetInstance( e );
            }

            // Decoded as UTF-8 to mirror the encoding used in Encrypt.
            return XPEncoding.GetString( decryptedBytes, UTF8_STRING_NAME );
        }

        /// <summary>
        /// Parses the cipher text to retrieve the salt from the front of the cipher text and return the 
        /// rest of the cipher text bytes.
        /// </summary>
        /// <param name="cipherText">the cipher text string</param>
        /// <param name="salt">a 16 byte buffer to store the salt in</param>
        /// <returns>the remaining cipher text that was not the salt</returns>
        private byte[] DeconstructCipherText( string cipherText, byte[] salt )
        {
            if( cipherText == null )
                throw new XPNullPointerException("XPAESCrypto.DeconstructCipherText(): The cipher text to be decrypted cannot be null.");

            // The marker is checked before the Base64 decode, so text from another cipher is
            // rejected with a clear message.
            char chMarker = XPStringUtility.CharAt( cipherText, 0 );
            if( !IsValidEncryptionMarker( chMarker ) )
                throw new XPIllegalArgumentException("XPAESCrypto.DeconstructCipherText(): The encrypted string does not start with the expected AES encryption marker.");

            if( salt.Length != AES_BLOCK_SIZE )
                throw new XPIllegalArgumentException("XPAESCrypto.DeconstructCipherText(): The salt must be of length " + AES_BLOCK_SIZE + " bytes but it " + salt.Length + " bytes.");

            byte[] decodedStrBytes =  XPBase64Coder.Decode( XPStringUtility.Substring( cipherText, 1 ) ); // skip the encryption marker char

            // At least one byte must follow the salt. Real output is always at least 32 bytes,
            // since padding adds at least one block.
            if( decodedStrBytes.Length <= AES_BLOCK_SIZE )
                throw new XPIllegalArgumentException("XPAESCrypto.DeconstructCipherText(): Invalid cipherText.  The decoded string must be more than " + AES_BLOCK_SIZE + " bytes but it " + decodedStrBytes.Length + " bytes.");

            // retrieve the first 16 bytes off the cipher text
            Array.Copy( decodedStrBytes, 0, salt, 0, AES_BLOCK_SIZE );

            // store the rest of the cipher text in a byte array
            byte[] cipherTextBytes = new byte[decodedStrBytes.Length - AES_BLOCK_SIZE];
            Array.Copy( decodedStrBytes, AES_BLOCK_SIZE, cipherTextBytes, 0, cipherTextBytes.Length );

            return cipherTextBytes;
        }

        private void AppendEncryptionMarker( XPStringBuilder cipherTextBuffer )
        {
            cipherTextBuffer.Append( AES_ENCRYPTION_MARKER_128 );
        }

        private bool IsValidEncryptionMarker( char chMarker )
        {
            return( chMarker == AES_ENCRYPTION_MARKER_128 );
        }

        /// <summary>
        /// Creates a random salt to use for the encryptions
        /// </summary>
        /// <returns>the random salt bytes</returns>
        private byte[] CreateSalt()
        {
            // 16 bytes because the salt is also used as the IV, whose length must equal the block
            // size.
            byte[] salt = new byte[AES_BLOCK_SIZE];
            XPSecureRandom random = new XPSecureRandom();
            random.GetBytes( salt );
            return salt;
        }

        /// <summary>
        /// Creates an AES cipher object in CBC mode with PKCS7 padding
        /// </summary>
        private RijndaelManaged CreateCipher()
        {
            RijndaelManaged cipher;

            try
            {
                cipher = new RijndaelManaged();
                cipher.KeySize = m_maxNumKeyBytes * 8; // This is in bits so multiply by 8 to convert from bytes
                cipher.BlockSize = 128; // 16 bytes * 8 bits
                // CBC with PKCS7 is what the padding sizes in Encrypt and the salt-as-IV layout
                // depend on. Changing either makes existing cipher text unreadable.
                cipher.Mode = CipherMode.CBC;
                cipher.Padding = PaddingMode.PKCS7;
            }
            catch( Exception e )
            {
                throw XPException.GetInstance("AES cipher creation failed.", e );
            }

            return cipher;
        }

        /// <summary>
        /// Checks if the specified encrypted string can be decrypted
        /// </summary>
        /// <param name="toDecrypt">the encrypted string to attempt to decrypt</param>
        /// <returns>true if the string can be decrypted, false otherwise</returns>
        public bool CanDecrypt( string toDecrypt )
        {
            // Only the first character is examined, so true does not promise that Decrypt will
            // succeed.
            if( toDecrypt == null || toDecrypt.Length == 0 )
                return false;

            char ch = XPStringUtility.CharAt( toDecrypt, 0 );
            return IsValidEncryptionMarker( ch );
        }

        /// <summary>
        /// Generates a binary encryption key to use with AES.
        /// </summary>
        /// <param name="password">the password to use to derive the binary key from</param>
        /// <param name="salt">the salt to use to derive the binary key from</param>
        /// <returns>the binary key to use in AES encryption and decryption</returns>
        private byte[] GenerateKey( string password, byte[] salt )
        {
            if( password == null )
                throw new XPNullPointerException("XPAESCrypto.GenerateKey(): The password cannot be null.");

            // The iteration count and key length must be identical when encrypting and decrypting.
            // Changing 2048 makes all password-encrypted text unreadable.
            PBKDF2 pdkf2 = new PBKDF2();
            return pdkf2.GenerateKey(password, salt, PBKDF2_ITERATION_COUNT, m_maxNumKeyBytes);
        }

        /// <summary>
        /// Generates a random binary encryption key to use with AES 
        /// </summary>
        /// <returns>the binary key to use in AES encryption and decryption</returns>
        public byte[] GenerateKey()
        {
            // This yields a random 16-byte key, the only length Encrypt and Decrypt accept.
            // Nothing in the cipher text lets it be recovered, so the caller must keep it.
            byte[] key = new byte[m_maxNumKeyBytes];
            XPSecureRandom random = new XPSecureRandom();
            random.GetBytes(key);
            return key;
        }
    }
}
