using System;
using System.Numerics;
using System.Text;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.security
{
	/// <summary>
	/// An immutable non-negative integer of any size for the RSA classes, after
	/// Java's BigInteger, carried by System.Numerics.BigInteger.
	/// </summary>
	public class XPBigInteger
	{
		private const string DIGITS = "0123456789abcdefghijklmnopqrstuvwxyz";
		private static readonly int[] SMALL_PRIMES = { 2, 3, 5, 7, 11, 13, 17, 19, 23, 29, 31, 37, 41, 43, 47 };

		public static readonly XPBigInteger ONE = new XPBigInteger(BigInteger.One);

		private BigInteger value;

		private XPBigInteger(BigInteger value)
		{
			this.value = value;
		}

		/// <summary>
		/// Reads the magnitude as unsigned big-endian bytes.
		/// </summary>
		public XPBigInteger(byte[] magnitude)
		{
			// The extra top byte stays zero so BigInteger reads the value as non-negative. For
			// example, {0x80} becomes {0x80, 0x00}, which is 128 rather than -128.
			byte[] littleEndian = new byte[magnitude.Length + 1];
			for (int i = 0; i < magnitude.Length; i++)
			{
				littleEndian[i] = magnitude[magnitude.Length - 1 - i];
			}
			this.value = new BigInteger(littleEndian);
		}

		/// <summary>
		/// Parses the digits of val in the given radix (as written by ToString(radix)).
		/// </summary>
		public XPBigInteger(string val, int radix)
		{
			// The value starts at zero, so a string with no digits parses as zero.
			foreach (char c in val)
			{
				int digit = DIGITS.IndexOf(Char.ToLowerInvariant(c));
				if (digit < 0 || digit >= radix)
				{
					throw new XPIllegalArgumentException("Illegal digit " + c + " for radix " + radix);
				}
				this.value = this.value * radix + digit;
			}
		}

		/// <summary>
		/// A random integer, uniform over 0 to 2^numBits - 1.
		/// </summary>
		public XPBigInteger(int numBits, XPSecureRandom rnd)
		{
			this.value = RandomBits(numBits, rnd);
		}

		/// <summary>
		/// A random integer of exactly bitLength bits that is prime with a
		/// probability of at least 1 - 2^-certainty.
		/// </summary>
		public XPBigInteger(int bitLength, int certainty, XPSecureRandom rnd)
		{
			do
			{
				// Setting the top bit keeps the length at exactly bitLength bits, and setting bit
				// 0 makes the candidate odd.
				this.value = RandomBits(bitLength, rnd) | BigInteger.One << (bitLength - 1) | BigInteger.One;
			}
			while (!IsProbablePrime(this.value, certainty, rnd));
		}

		private static BigInteger RandomBits(int numBits, XPSecureRandom rnd)
		{
			byte[] bytes = new byte[(numBits + 7) / 8];
			rnd.GetBytes(bytes);
			if (bytes.Length > 0)
			{
				// Clears the surplus high bits of the leading byte. For numBits 12 there are 2
				// bytes and the mask is 0xFF >> 4 = 0x0F. For numBits 0 the array is empty and the
				// result is zero.
				bytes[0] &= (byte)(0xFF >> (bytes.Length * 8 - numBits));
			}
			return new XPBigInteger(bytes).value;
		}

		// trial division by small primes, then (certainty + 1) / 2 Miller-Rabin rounds
		private static bool IsProbablePrime(BigInteger n, int certainty, XPSecureRandom rnd)
		{
			foreach (int p in SMALL_PRIMES)
			{
				if (n == p)
					return true;
				if (n % p == 0)
					return false;
			}
			// Writes n - 1 as d * 2^s with d odd. For n = 97, 96 = 3 * 2^5.
			BigInteger d = n - 1;
			int s = 0;
			while (d.IsEven)
			{
				d >>= 1;
				s++;
			}
			for (int round = 0; round < (certainty + 1) / 2; round++)
			{
				// The remainder lies in 0 to n - 4, so the witness lies in 2 to n - 2.
				BigInteger witness = RandomBits(n.ToByteArray().Length * 8, rnd) % (n - 3) + 2;
				BigInteger x = BigInteger.ModPow(witness, d, n);
				if (x == 1)
					continue;
				int i = 0;
				// Squares at most s - 1 times and stops as soon as x reaches n - 1.
				while (x != n - 1 && ++i < s)
				{
					x = x * x % n;
				}
				if (x != n - 1)
					return false;
			}
			return true;
		}

		public XPBigInteger ModPow(XPBigInteger exponent, XPBigInteger m)
		{
			return new XPBigInteger(BigInteger.ModPow(this.value, exponent.value, m.value));
		}

		/// <summary>
		/// The inverse of this integer modulo m (extended Euclid), in 0 to m - 1.
		/// </summary>
		public XPBigInteger ModInverse(XPBigInteger m)
		{
			BigInteger r0 = m.value, r1 = this.value % m.value, t0 = 0, t1 = 1;
			while (!r1.IsZero)
			{
				BigInteger q = r0 / r1;
				(r0, r1) = (r1, r0 - q * r1);
				(t0, t1) = (t1, t0 - q * t1);
			}
			// A negative coefficient is shifted up by m into 0 to m - 1.
			return new XPBigInteger(t0.Sign < 0 ? t0 + m.value : t0);
		}

		public XPBigInteger Gcd(XPBigInteger val)
		{
			return new XPBigInteger(BigInteger.GreatestCommonDivisor(this.value, val.value));
		}

		public XPBigInteger Multiply(XPBigInteger val)
		{
			return new XPBigInteger(this.value * val.value);
		}

		public XPBigInteger Subtract(XPBigInteger val)
		{
			return new XPBigInteger(this.value - val.value);
		}

		public bool LessThan(XPBigInteger val)
		{
			return this.value < val.value;
		}

		public bool GreaterThan(XPBigInteger val)
		{
			return this.value > val.value;
		}

		public override bool Equals(object obj)
		{
			XPBigInteger other = obj as XPBigInteger;
			return other != null && this.value == other.value;
		}

		/// <summary>
		/// The number of bits in the value, without a sign bit.
		/// </summary>
		public int BitLength()
		{
			byte[] bytes = this.value.ToByteArray();
			int bits = (bytes.Length - 1) * 8;
			// A positive value whose top bit is set gets a trailing 0x00 sign byte, which adds no
			// bits. 255 gives {0xFF, 0x00}, so 8 + 0 = 8 bits, and zero gives 0.
			for (int top = bytes[bytes.Length - 1]; top != 0; top >>= 1)
			{
				bits++;
			}
			return bits;
		}

		/// <summary>
		/// The big-endian bytes with a leading sign bit, as Java's toByteArray:
		/// a leading zero byte appears when the top bit of the value is set.
		/// </summary>
		public byte[] GetBytes()
		{
			byte[] bytes = this.value.ToByteArray();
			// ToByteArray is little-endian two's complement; reversing it gives big-endian with
			// the sign byte in front.
			Array.Reverse(bytes);
			return bytes;
		}

		/// <summary>
		/// The digits of the value in the given radix, lower case.
		/// </summary>
		public string ToString(int radix)
		{
			if (this.value.IsZero)
				return "0";
			StringBuilder digits = new StringBuilder();
			for (BigInteger v = this.value; !v.IsZero; v /= radix)
			{
				// The value is never negative, so v % radix stays in 0 to radix - 1.
				digits.Insert(0, DIGITS[(int)(v % radix)]);
			}
			return digits.ToString();
		}
	}
}
