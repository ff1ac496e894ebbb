/*
 * Holds an RSA modulus and public exponent, built from two big integers or parsed from a modulus
 * and exponent written in base 32 and joined by '-', the same form the private key's ToString
 * produces.
 */
using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.security
{
	public class XPRSAPublicKey:IXPPKIPublicKey
	{
		private XPBigInteger modulus;
		private XPBigInteger exponent;
		
		public XPRSAPublicKey(XPBigInteger modulus, XPBigInteger exponent)
		{
			this.modulus = modulus;
			this.exponent = exponent;
		}
		
		public XPRSAPublicKey(string keyValues)
		{
			// Only the first '-' is the separator, so the text before it becomes the modulus and
			// the text after it the exponent; a string with no '-' throws.
			int idx = XPStringUtility.IndexOf(keyValues, '-');
			if (idx < 0)
			{
				throw new XPIllegalArgumentException("String is not a valid key format.");
			}
			
			string n = XPStringUtility.Substring(keyValues,0, idx);
			string exp = XPStringUtility.Substring(keyValues, idx + 1, keyValues.Length);			
			
			this.modulus = new XPBigInteger(n, 32);
			this.exponent = new XPBigInteger(exp, 32);
		}
		
		/// <summary>
		/// Gets the big integer representing the modulus
		/// </summary>
		public virtual XPBigInteger GetModulus()
		{
			return this.modulus;
		}
		
		/// <summary>
		/// Gets the big integer representing the exponent
		/// </summary>
		public virtual XPBigInteger GetExponent()
		{
			return this.exponent;
		}
	}
}
