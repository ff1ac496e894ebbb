namespace com.dalrilia.openfoundation.security
{
	/// <summary>
	/// Holds a pair of public/private RSA keys.  These are (currently) only valid with the 
	/// XPRSACrypto class.
	/// </summary>
	public class XPRSAKeyPair:IXPPKIKeyPair
	{
		private XPRSAPublicKey pubKey;
		private XPRSAPrivateKey privKey;
		/// <summary>
		/// Neither key is checked for null or for matching the other; both are stored as given and
		/// returned unchanged by the getters.
		/// </summary>
		public XPRSAKeyPair(XPRSAPublicKey pubKey, XPRSAPrivateKey privKey)
		{
			this.pubKey = pubKey;
			this.privKey = privKey;
		}
		
		/// <summary>
		/// Gets the public portion of the RSA key pair
		/// </summary>
		public virtual IXPPKIPublicKey GetPublicKey()
		{
			return pubKey;
		}
		
		/// <summary>
		/// Gets the private portion of the RSA key pair
		/// </summary>
		public virtual IXPPKIPrivateKey GetPrivateKey()
		{
			return privKey;
		}
	}
}
