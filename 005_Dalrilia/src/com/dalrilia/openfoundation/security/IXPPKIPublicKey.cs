namespace com.dalrilia.openfoundation.security
{
/// <summary>
/// A public key used for PKI security, as handed out by an IXPPKIKeyPair.
/// </summary>
public interface IXPPKIPublicKey
{
}
}
