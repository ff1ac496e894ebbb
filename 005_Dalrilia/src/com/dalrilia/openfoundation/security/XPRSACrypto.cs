using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.security
{		
	public class XPRSACrypto:IXPPKICrypto
	{		
		private const int HEADER_LENGTH = 10;		

		public XPRSACrypto()
		{
		}

		/// <summary>
		/// Encryption takes one byte less than the modulus length so that the block stays below the
		/// modulus. A 1024-bit modulus gives 127 bytes in and 128 out, and decryption reverses the
		/// two.
		/// </summary>
		private int getInputBlockSize(bool forEncryption, XPBigInteger mod)
		{
			int bitSize = mod.BitLength();
			if (forEncryption)
				return (bitSize + 7)/8 - 1;
			else
				return (bitSize + 7)/8;
		}

		private int getOutputBlockSize(bool forEncryption, XPBigInteger mod)
		{
			int bitSize = mod.BitLength();
			if (forEncryption)
				return (bitSize + 7)/8;
			else
				return (bitSize + 7)/8 - 1;
		}

		private string internalEncrypt(string value, bool forPrivateKey, XPBigInteger exp, XPBigInteger mod)
		{
			byte[] data = new byte[XPStringUtility.GetBytes(value).Length];
			data = XPEncoding.GetBytes(value, "UTF-8");
				
			// The max # of bytes that *can* be encrypted
			// is less than the max # that *will* be encrypted.  If
			//  we exceed that max, throw.
			if (data.Length > getInputBlockSize(true, mod) - HEADER_LENGTH)
			{
				throw new XPIllegalArgumentException("Input too large for RSA cipher.");
			}
			else if (data.Length == getInputBlockSize(true, mod) + 1 && ((data[0] & 0x80) != 0))
			{
				//  this condition can happen on seemingly random
				//  values
				throw new XPIllegalArgumentException("Input too large for RSA cipher.");
			}

			// Public-key encryption uses block type 2 with random padding; signing uses type 1
			// with 0xFF padding.
			byte[] block = encodeBlock(data, forPrivateKey, getInputBlockSize(true, mod));
			XPBigInteger input = new XPBigInteger(block);
			byte[] output = input.ModPow(exp, mod).GetBytes();

			// GetBytes may add a sign byte or come out short, so the output is always normalized
			// to the modulus byte length and prefixed with 'r'.
			if (output[0] == 0 && output.Length > getOutputBlockSize(true, mod))
			{
				// have ended up with an extra zero byte, copy down.
				byte[] tmp = new byte[output.Length - 1];
                XPArray.Copy(output, 1, tmp, 0, tmp.Length);
				return "r"+XPBase64Coder.Encode(tmp);
			}
			else if (output.Length < getOutputBlockSize(true, mod))
			{
				// have ended up with less bytes than normal, lengthen
				byte[] tmp = new byte[getOutputBlockSize(true, mod)];
                XPArray.Copy(output, 0, tmp, tmp.Length - output.Length, output.Length);
				return "r"+XPBase64Coder.Encode(tmp);
			}
			else
			{
				return "r"+XPBase64Coder.Encode(output);
			}
		}
		
		private string internalDecrypt(string value, XPBigInteger exp, XPBigInteger mod)
		{
			// 'r' is the marker that internalEncrypt puts in front of the Base64 text.
			if (XPStringUtility.CharAt(value, 0) != 'r')
			{
				throw new XPIllegalArgumentException("String was not encrypted using RSA.  First char was " + XPStringUtility.CharAt(value, 0));
			}

			string tmp = XPStringUtility.Substring(value, 1, value.Length);
			byte[] data = XPBase64Coder.Decode(tmp);

			// the max # of bytes that *will* be encrypted is 1 less than the
			// # that we allocate memory for
			if (data.Length > (getInputBlockSize(false, mod) + 1))
			{
				throw new XPIllegalArgumentException("Input too large for RSA cipher.");
			}

			// The ciphertext bytes are read as an unsigned big-endian integer.
			XPBigInteger input = new XPBigInteger(data);

			byte[] output = input.ModPow(exp, mod).GetBytes();

			byte[] update;
			// Drops the sign byte that GetBytes adds when the top bit is set.
			if (output[0] == 0)
			{
				// have ended up with an extra zero byte, copy down.
				update = new byte[output.Length - 1];
                XPArray.Copy(output, 1, update, 0, update.Length);
				output = update;
			}

			// decodeBlock requires at least the modulus byte length minus one.
			byte[] stripped = decodeBlock(output, getOutputBlockSize(false, mod));
			return XPEncoding.GetString(stripped,"UTF-8");
		}
		
		public virtual string Encrypt(string value, IXPPKIPublicKey key)
		{
			XPRSAPublicKey tmpKey = (XPRSAPublicKey)key;
			return internalEncrypt(value, false, tmpKey.GetExponent(), tmpKey.GetModulus());
		}
		
		public virtual string Decrypt(string value, IXPPKIPrivateKey key)
		{
			XPRSAPrivateKey tmpKey = (XPRSAPrivateKey)key;
			return internalDecrypt(value, tmpKey.GetExponent(), tmpKey.GetModulus());
		}
		
		public virtual string Sign(string value, IXPPKIPrivateKey key)
		{
			XPRSAPrivateKey tmpKey = (XPRSAPrivateKey)key;
			return internalEncrypt(value, true, tmpKey.GetExponent(), tmpKey.GetModulus());
		}
		
		public virtual string VerifySignature(string value, IXPPKIPublicKey key)
		{
			XPRSAPublicKey tmpKey = (XPRSAPublicKey)key;
			return internalDecrypt(value, tmpKey.GetExponent(), tmpKey.GetModulus());
		}
		
		private byte[] encodeBlock(byte[] input, bool forPrivateKey, int maxBlockSize)
		{
			// The layout is the type byte, then padding, then a zero byte, then the data
			// right-aligned. For a block of 127 with 5 data bytes: type at 0, padding at 1..120,
			// zero at 121, data at 122..126.
			byte[] block = new byte[maxBlockSize];
			int inputLength = input.Length;
			XPSecureRandom random = new XPSecureRandom();
			
			if (forPrivateKey)
			{
				block[0] = (byte) 0x01; // type code 1

				// pad block with 0xff's
				for (int i = 1; i != block.Length - inputLength - 1; i++)
				{
					block[i] = (byte)0xFF;
				}
			}
			else
			{
				// Fill the block with random values
				for (int i = 0; i < block.Length; i++)
				{
					block[0] = (byte)(random.NextInt() & 0xFF);
				}
				block[0] = (byte) 0x02; // type code 2
							
				//
				// pad with random non-zero bytes taken from a secure random source
				//
				for (int i = 1; i != block.Length - inputLength - 1; i++)
				{
					// Padding bytes must be non-zero because decodeBlock ends the padding at the
					// first zero.
					do
					{
						block[i] = (byte)(random.NextInt() & 0xFF);
					}
					while (block[i] == 0);
				}
			}
			
			//
			// place the input data AFTER the padding to be clean (this is critical for the
			// block decoder, which assumes that the only possible way that the
			// end of the padding would be the first 0 found.
			//
			block[block.Length - inputLength - 1] = (byte) 0x00;
			XPArray.Copy(input, 0, block, block.Length - inputLength, inputLength);
			return block;
		}
		
		private byte[] decodeBlock(byte[] block, int maxBlockSize)
		{
			//
			// The block must be at least as long as the maximum block size
			//
			if (block.Length < maxBlockSize)
			{
				throw new XPIllegalArgumentException("Block truncated.");
			}
			
			//
			// The first byte of the block is a type identifier which dictates how the following
			// bytes should be decoded
			//
			if ((block[0] != 1) && (block[0] != 2))
			{
				throw new XPIllegalArgumentException("Unknown block type.");
			}

			// Skip past the padding bytes up to the first zero byte
			int start;
			// Scans past the type byte for the zero that ends the padding.
			for (start = 1; start != block.Length; start++)
			{
				if (block[start] == 0)
				{
					break;
				}
			}
			start++; //  past the zero, but only if we're not past the end.
			// start is one past that zero, so start below HEADER_LENGTH means fewer than eight
			// padding bytes. internalEncrypt's size limit always leaves at least eight.
			if (start >= block.Length || start < HEADER_LENGTH)
			{
				throw new XPIllegalArgumentException("No data in block.");
			}

			byte[] tmp = new byte[block.Length - start];
            XPArray.Copy(block, start, tmp, 0, tmp.Length);
			return tmp;
		}
		
		/// <summary>
		/// strength is the bit length of each prime, so the modulus has 2 * strength - 1 or 2 *
		/// strength bits.
		/// </summary>
		public virtual IXPPKIKeyPair GenerateKeys(int strength, XPSecureRandom rand)
		{  
			int numBits = strength;

			// Certainty 100 means 50 Miller-Rabin rounds per candidate.
			XPBigInteger p = new XPBigInteger(numBits, 100, rand);
            XPBigInteger q = new XPBigInteger(numBits, 100, rand);

			XPBigInteger n = p.Multiply(q);
            // m is (p - 1)(q - 1); the public exponent must be coprime to it for ModInverse to
            // give a private exponent.
            XPBigInteger m = p.Subtract(XPBigInteger.ONE).Multiply(q.Subtract(XPBigInteger.ONE));

			// ensure pubEx and m are relatively prime and pubEx < m and pubEx > 1
			XPBigInteger pubEx;
            do
            {
                pubEx = new XPBigInteger(numBits, rand);
            }
            while (!(pubEx.LessThan(m) && pubEx.GreaterThan(XPBigInteger.ONE) && pubEx.Gcd(m).Equals(XPBigInteger.ONE)));

            // privEx * pubEx is 1 modulo m, so each ModPow undoes the other.
            XPBigInteger privEx = pubEx.ModInverse(m);
	
			XPRSAPublicKey publicKey = new XPRSAPublicKey(
                n, 
                pubEx);
			
			XPRSAPrivateKey privateKey = new XPRSAPrivateKey(
				n,
                privEx);
			
			XPRSAKeyPair rsaKeys = new XPRSAKeyPair(publicKey, privateKey);
			return rsaKeys;
		}
		
	}
}
