namespace com.dalrilia.openfoundation.security
{
	using XPEncoding = com.dalrilia.openfoundation.util.XPEncoding;

	/// <summary>
	/// PBKDF2 implements password-based key generation, following NIST-SP800-132
	/// and RFC 2898.
	/// http://en.wikipedia.org/wiki/PBKDF2
	/// </summary>
	public partial class PBKDF2
	{
		/// <summary>
		/// Set to 2048 iterations, twice the recommended 1,000 iteration count.
		/// The larger the value, the longer it takes to verify the encrypted key
		/// and therefore the longer it takes to attack the key.
		/// </summary>
		private const int DEFAULT_ITERATION_COUNT = 2048;

		/// <summary>
		/// 16 bytes = 128 bits, the recommended salt length.
		/// http://tools.ietf.org/html/rfc2898#section-4.1
		/// </summary>
		private const int SALT_NUM_BYTES = 16;

		/// <summary>
		/// HmacSHA1, the recommended Pseudorandom function (prf) for PBKDF2.
		/// http://tools.ietf.org/html/rfc2898#appendix-B.1
		/// </summary>
		private const string PRF_HMAC_SHA1 = "HmacSHA1";

		/// <summary>
		/// Protected internal, so only code in this assembly or subclasses can create instances.
		/// </summary>
		protected internal PBKDF2()
		{
		}

		/// <summary>
		/// <pre>
		/// http://en.wikipedia.org/wiki/PBKDF2
		/// 
		/// Password-Based Key Derivation Function 2
		/// 
		/// Input:
		/// Password: The passphrase to generate a key from.
		/// Salt: A sequence of bits, known as a cryptographic salt.
		/// Iterations: The number of iterations desired.
		/// Key Size: The length of the generated key in binary digits.
		/// 
		/// Output:
		/// Derived Key: A key of key size derived from the password.
		/// </pre>
		/// </summary>
		protected internal byte[] GenerateKey(string password, string salt, int iterationCount, int intendedKeySizeInBytes)
		{
			// Strings are encoded as UTF-8. Passing a byte array derives the same key only if
			// those bytes are the string's UTF-8 encoding.
			byte[] passwordBytes = XPEncoding.GetBytes(password, "UTF-8");
			byte[] saltBytes = XPEncoding.GetBytes(salt, "UTF-8");
			// All overloads funnel into the byte-array form, so derivation behaviour changes in
			// one place.
			return GenerateKey(passwordBytes, saltBytes, iterationCount, intendedKeySizeInBytes);
		}

		protected internal byte[] GenerateKey(byte[] password, string salt, int iterationCount, int intendedKeySizeInBytes)
		{
			byte[] saltBytes = XPEncoding.GetBytes(salt, "UTF-8");
			return GenerateKey(password, saltBytes, iterationCount, intendedKeySizeInBytes);
		}

		protected internal byte[] GenerateKey(string password, byte[] salt, int iterationCount, int intendedKeySizeInBytes)
		{
			byte[] passwordBytes = XPEncoding.GetBytes(password, "UTF-8");
			return GenerateKey(passwordBytes, salt, iterationCount, intendedKeySizeInBytes);
		}
		
		/// <summary>
		/// Big-endian four-byte encoding, the block index format PBKDF2 uses. For example, 1 gives
		/// 00 00 00 01, 258 gives 00 00 01 02, and -1 gives FF FF FF FF.
		/// </summary>
		private byte[] IntegerToBytes(int intValue)
		{
			byte[] Int32Bytes = new byte[4];
			Int32Bytes[0] = (byte)((intValue >> 24) & 0xFF);
			Int32Bytes[1] = (byte)((intValue >> 16) & 0xFF);
			Int32Bytes[2] = (byte)((intValue >> 8) & 0xFF);
			Int32Bytes[3] = (byte)(intValue & 0xFF);
			return Int32Bytes;
		}
	}
}
