/*
 * Holds an RSA modulus and private exponent, built from two big integers or parsed from a string
 * of two base-32 numbers joined by '-'. ToString writes that same form, so its output can be
 * passed back to the string constructor.
 */
using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.security
{
	public class XPRSAPrivateKey:IXPPKIPrivateKey
	{
		private XPBigInteger modulus;
		private XPBigInteger exponent;
		
		public XPRSAPrivateKey(XPBigInteger modulus, XPBigInteger exponent)
		{
			this.modulus = modulus;
			this.exponent = exponent;
		}
		
		public XPRSAPrivateKey(string keyValues)
		{
			// The first '-' splits the modulus from the exponent, and a string without one is
			// rejected before any parsing.
			int idx = XPStringUtility.IndexOf(keyValues, '-');
			if (idx < 0)
			{
				throw new XPIllegalArgumentException("String is not a valid key format.");
			}
			
			string n = XPStringUtility.Substring(keyValues, 0, idx);
			string exp = XPStringUtility.Substring(keyValues, idx + 1, keyValues.Length);		
			
			this.modulus = new XPBigInteger(n, 32);
			this.exponent = new XPBigInteger(exp, 32);
		}
		
		public virtual XPBigInteger GetModulus()
		{
			return this.modulus;
		}
		
		public virtual XPBigInteger GetExponent()
		{
			return this.exponent;
		}
		
		public override string ToString()
		{
			string tmp = this.modulus.ToString(32) + "-" + this.exponent.ToString(32);

			return tmp;
		}
	}
}
