using System;
using System.Security.Cryptography;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.security
{
    /// <summary>
    /// This class provides support for generating Message Authentication Codes.
    /// The MAC key is derived from a seed key by an MD5 hash of which only the first 5 bytes
    /// are kept and the rest are zeroed, to stay compatible with the Java implementation.
    /// The MACs themselves are computed with HMAC-SHA1.
    /// </summary>
    public class XPMACGenerator
    {
        /// <summary>
        /// This is null until an InitializeMACGenerator overload runs, so GenerateMACBytes must not
        /// be called before initialization.
        /// </summary>
        HMACSHA1 macGeneratorImpl;

        /// <summary>
        /// This lock guards both replacing macGeneratorImpl and ComputeHash, since one HMACSHA1
        /// instance is shared by all callers.
        /// </summary>
        private object lockObj = new Object();

        /// <summary>
        /// The constructor, which does nothing other than calling the super constructor
        /// </summary>
        public XPMACGenerator()
        {
            // empty
        }

        /// <summary>
        /// Initializes this mac generator with a seed key string
        /// </summary>
        /// <param name="seedKey">
        /// The seed key string to use to initialize the mac generator
        /// </param>
        public void InitializeMACGenerator(string seedKey)
        {
            lock(lockObj)
            {
                // The seed is encoded as UTF-16LE, two bytes per character, so "ab" gives 4 bytes.
                // The byte overload takes the same lock again, which C# lock allows on one thread.
                this.InitializeMACGenerator(XPEncoding.GetBytes(seedKey, "UTF-16LE"));
            }
        }

        /// <summary>
        /// Initializes this mac generator with a seed key byte array
        /// </summary>
        /// <param name="seedKeyBytes">
        /// The seed key byte array to use to initialize the mac generator
        /// </param>
        public void InitializeMACGenerator(byte[] seedKeyBytes)
        {
            lock(lockObj)
            {
                byte[] key = this.GenerateRC2Key(seedKeyBytes);
                // Initializing again replaces the generator, so later MACs use the new key.
                macGeneratorImpl = new HMACSHA1( key );
            }
        }

        /// <summary>
        /// Generates a MAC for the specified message string
        /// </summary>
        /// <param name="messageString">
        /// The message to create a MAC for
        /// </param>
        /// <returns> A MAC as bytes </returns>
        public byte[] GenerateMACBytes(string messageString)
        {
            lock(lockObj)
            {
                return macGeneratorImpl.ComputeHash(XPEncoding.GetBytes(messageString, "UTF-16LE"));
            }
        }

        /// <summary>
        /// Generates a MAC for the specified message and turns it into a Base 64 string
        /// </summary>
        /// <param name="messageString">
        /// The message to create a MAC for
        /// </param>
        /// <returns> A MAC as a Base 64 string </returns>
        public string GenerateMACBase64(string messageString)
        {
            byte[] bytes = GenerateMACBytes(messageString);
            return System.Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Generates a key using MD5 hash method.
        /// Keep consistent with the java generation of key by appending 0's to byte arrays other than the 5 first bytes.
        /// </summary>
        /// <param name="seedKeyBytes">
        /// The key to generate the a key from
        /// </param>
        /// <returns> The new key to use for the MAC </returns>
        private byte[] GenerateRC2Key(byte[] seedKeyBytes)
        {
            MD5 md = MD5.Create();
            // MD5 always yields 16 bytes, so the length check below only guards the loop bounds.
            byte[] rc2Key = md.ComputeHash(seedKeyBytes);

            if (rc2Key.Length != 16)
            {
                throw new XPException("MD5 hash not 16 bytes but " + rc2Key.Length);
            }
            //keep consistent with the java generation of key by appending 0's to key arrays
            for (int i = 5; i < 16; i++)
            {
                // Only bytes 0 to 4 depend on the seed. HMACSHA1 still receives all 16 bytes, so
                // the trailing zeros are part of the key and must stay to match the other
                // implementation.
                rc2Key[i] = 0x00;
            }
            return rc2Key;
        }
    }
}
