namespace com.dalrilia.openfoundation.security
{
	using System;
	using System.Security.Cryptography;

	public partial class PBKDF2
	{
		/// <summary>
		/// Derives intendedKeySizeInBytes bytes from the password and salt:
		/// each block is the XOR of iterationCount chained HMAC-SHA1 values,
		/// the first over the salt followed by the block index (RFC 2898, 5.2).
		/// </summary>
		protected internal byte[] GenerateKey(byte[] password, byte[] salt, int iterationCount, int intendedKeySizeInBytes)
		{
			// Keyed with the password; every hash below is an HMAC-SHA1 under that key.
			HMACSHA1 prf = new HMACSHA1(password);
			byte[] key = new byte[intendedKeySizeInBytes];
			// The salt is copied once, and the last four bytes are overwritten with each block's
			// index.
			byte[] saltAndIndex = new byte[salt.Length + 4];
			Array.Copy(salt, saltAndIndex, salt.Length);
			for (int block = 1, offset = 0; offset < key.Length; block++)
			{
				Array.Copy(IntegerToBytes(block), 0, saltAndIndex, salt.Length, 4);
				byte[] u = prf.ComputeHash(saltAndIndex);
				byte[] t = (byte[])u.Clone();
				for (int i = 1; i < iterationCount; i++)
				{
					u = prf.ComputeHash(u);
					for (int j = 0; j < t.Length; j++)
					{
						t[j] ^= u[j];
					}
				}
				// The last block may be cut short. HMAC-SHA1 gives 20 bytes, so a 32-byte key
				// takes 20 bytes and then 12.
				int count = Math.Min(t.Length, key.Length - offset);
				Array.Copy(t, 0, key, offset, count);
				offset += count;
			}
			return key;
		}
	}
}
