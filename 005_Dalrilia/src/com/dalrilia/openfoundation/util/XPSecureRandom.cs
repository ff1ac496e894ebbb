using System;
using System.Security.Cryptography;
using com.dalrilia.openfoundation;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// A strong source of randomness, implemented via a wrapper around strong.
	/// </summary>
	/// <remarks>
	/// A strong source of randomness, implemented via a wrapper around strong.
	/// NET's RNGCryptoServiceProvider<br />
	/// NOTE: the public methods of this class are not synchronized.  If you are
	/// using this from multiple threads, you may want to have each thread have
	/// its own instance of XPSecureRandom.
	/// </remarks>
	public class XPSecureRandom
	{
		private RNGCryptoServiceProvider r;

		public XPSecureRandom()
		{
			try
			{
				r = new RNGCryptoServiceProvider();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public void GetBytes(byte[] randomdata)
		{
			try
			{
				r.GetBytes(randomdata);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Covers the full int range, negatives included.
		/// </summary>
		public int NextInt()
		{
			try
			{
				byte[] bytes = new byte[4];
				GetBytes(bytes);
				int value = BitConverter.ToInt32(bytes, 0);
				return value;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public string NextHex()
		{
			try
			{
				// Negative values print as eight hex digits in two's complement, so -1 gives
				// "ffffffff". Leading zeros are dropped, so the length varies from 1 to 8.
				return Convert.ToString(NextInt(), 16);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}
	}
}
