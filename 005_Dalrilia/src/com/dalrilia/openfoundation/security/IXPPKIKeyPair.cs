namespace com.dalrilia.openfoundation.security
{
/// <summary>
/// This interface defines a structure for a PKI KeyPair, ie. a public and a private key
/// together. This is useful for when a shared structure or class references this, and where
/// storing Keys is important.
/// </summary>
public interface IXPPKIKeyPair
{
	/// Returns the public key of this pair.
    IXPPKIPublicKey GetPublicKey();

	/// Returns the private key of this pair.
    IXPPKIPrivateKey GetPrivateKey();
}
}
