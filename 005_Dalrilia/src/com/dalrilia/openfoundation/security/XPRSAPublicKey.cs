using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.security
{
	/// <summary>
	/// A class that implements the IXPPKIPublicKey interface.
	/// </summary>
	public class XPRSAPublicKey : IXPPKIPublicKey
	{

		private XPBigInteger modulus;
		
		private XPBigInteger exponent;
		
		/// <summary>
		/// Keeps both values as given, with no check of range or null.
		/// </summary>
		public XPRSAPublicKey(XPBigInteger modulus, XPBigInteger exponent) 
		{
			this.modulus = modulus;		
			this.exponent = exponent;			
		}	
		
		/// <summary>
		/// Constructs the key from its String form.
		/// </summary>
		/// <param name="keyValues">a String in the format returned by ToString that represents an XPRSAPublicKey object.</param>
		public XPRSAPublicKey(String keyValues)
		{
			// Splits at the first '-': the modulus is the text before it and the exponent the text
			// after it, both read in radix 32. Input with no '-' is rejected.
			int index = XPStringUtility.IndexOf(keyValues, '-');
			if (index < 0)
			{
				throw new XPIllegalArgumentException("String is not a valid key format.");
			}
			String stringModulus = XPStringUtility.Substring(keyValues, 0, index);
			String stringExponent = XPStringUtility.Substring(keyValues, index+1, keyValues.Length);
			modulus = new XPBigInteger(stringModulus,32);
			exponent = new XPBigInteger(stringExponent,32); 	
		}

		/// <seealso cref="com.dalrilia.openfoundation.security.IXPPKIPublicKey.GetModulus()"/>
		public virtual XPBigInteger GetModulus()
		{
			return modulus;
		}

		/// <seealso cref="com.dalrilia.openfoundation.security.IXPPKIPublicKey.GetExponent()"/>
		public virtual XPBigInteger GetExponent()
		{
			return exponent;
		}

		/// <summary>
		/// Returns a String representing  
		/// the RSA public key that holds the
		/// modulus as String with radix 32 
		/// and the exponent as String with 
		/// radix 32. 
		/// The XPRSAPublicKey(String) constructor 
		/// also understands the format returned by ToString.
		/// </summary>
		public override String ToString()
		{    	
			// Writes "modulus-exponent" with both parts in radix 32, which is the form the string
			// constructor reads back.
			String toString = modulus.ToString(32) + "-" + exponent.ToString(32);
			return toString;
		}
	}
}
